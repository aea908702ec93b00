/*
 * Replaces two resources that the page's markup defines with templates built in code. The first is
 * the item template for the sold-products list: each item becomes a ProductInfoCard that shows the
 * product's fields and sends the product to the page's ShowDetailsCommand. The second is a control
 * template that builds an expandable block titled with the localized "ProductQuery" text. Its body
 * is one label made of five spans; the second and fourth spans are orange and run commands when
 * tapped. All span texts and commands are read from the BindingContext of the control the template
 * is applied to.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Themes;
using BRIDATOR.FENREVO.Unterwegs.Common.Themes.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.ProductsModule.ViewModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.ProductsModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoldProductsPage : BaseRegionContentView
    {
        public SoldProductsPage()
        {
            // Loads the markup layout; named controls are null until this runs.
            // Builds the XAML tree; resources must be declared above the elements whose
            // StaticResource lookups use them.
            InitializeComponent();

            // The XAML's own two templates bind members the view model does not have (Datum,
            // OpenProductCommand, ProductEvidenceFile); these templates fit it.
            Resources["ProductTemplate"] = CreateSoldProductTemplate();
            // The ControlTemplate calls LoadDataTemplate each time it is applied, so each
            // templated control gets its own ExpandableInfo and spans. Both assignments come after
            // InitializeComponent, so they overwrite the markup's entries under the same keys.
            Resources["EvedenceControlTemplate"] = new ControlTemplate(new ProductQueryTemplate().LoadDataTemplate);
        }

        private DataTemplate CreateSoldProductTemplate()
        {
            // The factory runs once per card the list creates, so every card gets bridator own bindings
            // rather than sharing one instance.
            return new DataTemplate(() =>
            {
                var card = new ProductInfoCard();

                // Each card's BindingContext is bridator own product, so the command is read from this
                // view's BindingContext instead; binding "ShowDetailsCommand" directly would look
                // it up on the product.
                card.SetBinding(ProductInfoCard.CommandProperty, new Binding("BindingContext.ShowDetailsCommand", source: this));
                // Binding "." passes the whole product item as the parameter, so
                // ShowDetailsCommand receives the tapped product rather than a single field.
                card.SetBinding(ProductInfoCard.CommandParameterProperty, new Binding("."));
                // These bindings name ProductModel members with nameof, so renaming a model member
                // breaks the build instead of leaving a binding silently empty.
                card.SetBinding(ProductInfoCard.TollProductTitleProperty, new Binding(nameof(ProductModel.ProductName)));
                card.SetBinding(ProductInfoCard.TollProductInfoProperty, new Binding(nameof(ProductModel.ProductInfo)));
                card.SetBinding(ProductInfoCard.TollIconSourceProperty, new Binding(nameof(ProductModel.IconSource)));
                card.SetBinding(ProductInfoCard.LicensePlateNumberProperty, new Binding(nameof(ProductModel.LicensePlateNumber)));
                card.SetBinding(ProductInfoCard.DatePeriodTextProperty, new Binding(nameof(ProductModel.ValidityText)));
                card.SetBinding(ProductInfoCard.StatusTextProperty, new Binding(nameof(ProductModel.StatusText)));

                return card;
            });
        }

        private sealed partial class ProductQueryTemplate
        {
            /// <summary>
            /// The return type is object because ControlTemplate takes a Func&lt;object&gt;. The
            /// result is an ExpandableInfo whose InfoContent is a single label.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var expandableInfo = new ExpandableInfo();
                var title = new TranslateExtension { Text = "ProductQuery" };
                // TranslateExtension is asked for a BindingBase instead of a string, so the title
                // is set as a binding for the key "ProductQuery".
                expandableInfo.SetBinding(ExpandableInfo.TitleProperty, ((IMarkupExtension<BindingBase>)title).ProvideValue(null));

                var label = new Label();
                // SetDynamicResource keeps the style tied to the key, so a later change to that
                // resource restyles the label.
                label.SetDynamicResource(VisualElement.StyleProperty, "TELRARABodyLRegular");
                label.SetBinding(Label.TextColorProperty, CreateThemeColorBinding("SurfacesOnSurfacesMediumContrast"));

                // Spans are added in display order: texts 1, 3 and 5 are plain, while 2 and 4 are
                // colored and tappable, so the links sit inside the running sentence.
                var formattedText = new FormattedString();

                var evidenceText1 = new Span();
                // TemplateBinding resolves against the templated control, so
                // "BindingContext.EvidenceText1" reads that control's BindingContext, not the
                // label's.
                evidenceText1.SetBinding(Span.TextProperty, new TemplateBinding("BindingContext.EvidenceText1"));
                formattedText.Spans.Add(evidenceText1);

                var evidenceText2 = new Span();
                evidenceText2.SetBinding(Span.TextProperty, new TemplateBinding("BindingContext.EvidenceText2"));
                evidenceText2.SetBinding(Span.TextColorProperty, CreateThemeColorBinding("ThemeTELRARAOrangeOrangeAA"));
                var evidenceText2Tap = new TapGestureRecognizer();
                // No CommandParameter is bound, so EvidenceText2Command receives null when the
                // span is tapped.
                evidenceText2Tap.SetBinding(TapGestureRecognizer.CommandProperty, new TemplateBinding("BindingContext.EvidenceText2Command"));
                evidenceText2.GestureRecognizers.Add(evidenceText2Tap);
                formattedText.Spans.Add(evidenceText2);

                var evidenceText3 = new Span();
                evidenceText3.SetBinding(Span.TextProperty, new TemplateBinding("BindingContext.EvidenceText3"));
                formattedText.Spans.Add(evidenceText3);

                var evidenceText4 = new Span();
                evidenceText4.SetBinding(Span.TextProperty, new TemplateBinding("BindingContext.EvidenceText4"));
                evidenceText4.SetBinding(Span.TextColorProperty, CreateThemeColorBinding("ThemeTELRARAOrangeOrangeAA"));
                var evidenceText4Tap = new TapGestureRecognizer();
                // Span 4 follows the same pattern as span 2 but binds its own command,
                // EvidenceText4Command.
                evidenceText4Tap.SetBinding(TapGestureRecognizer.CommandProperty, new TemplateBinding("BindingContext.EvidenceText4Command"));
                evidenceText4.GestureRecognizers.Add(evidenceText4Tap);
                formattedText.Spans.Add(evidenceText4);

                var evidenceText5 = new Span();
                evidenceText5.SetBinding(Span.TextProperty, new TemplateBinding("BindingContext.EvidenceText5"));
                formattedText.Spans.Add(evidenceText5);

                label.SetValue(Label.FormattedTextProperty, formattedText);
                expandableInfo.SetValue(ExpandableInfo.InfoContentProperty, label);

                return expandableInfo;
            }

            /// <summary>
            /// The key must exist in Application.Current.Resources and hold a ThemeColor; otherwise
            /// the lookup or the cast throws. The color is then turned into a binding by
            /// ThemeColorBindingExtension.
            /// </summary>
            private static BindingBase CreateThemeColorBinding(string themeColorKey)
            {
                var extension = new ThemeColorBindingExtension
                {
                    ThemeColor = (ThemeColor)Application.Current.Resources[themeColorKey]
                };
                // ProvideValue gets a null service provider, so this extension must build bridator
                // binding without one.
                return ((IMarkupExtension<BindingBase>)extension).ProvideValue(null);
            }
        }
    }
}
