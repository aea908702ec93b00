using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.SettingsModule.Converters;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BRIDATOR.FENREVO.Unterwegs.SettingsModule.Views {

    public partial class HomepageSettingsPage : BaseSettingsContentPage {

        private StackLayout CollectionShown;
        private StackLayout CollectionHidden;

        /// <summary>
        /// Builds the page in code; CollectionShown and CollectionHidden must be assigned before
        /// bindings apply.
        /// </summary>
        private void InitializeComponent() {
            BindingBase Translate(string key) {
                return ((Xamarin.Forms.Xaml.IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
            }

            var mainScroll = new ScrollView();
            var mainLayout = new StackLayout();
            var headerLabel = new Label();
            var descriptionLabel = new Label();
            var grid = new Grid();
            var shownHeaderLabel = new Label();
            var shownSeparator = new BoxView();
            var shownContainer = new StackLayout();
            var collectionShown = new StackLayout();
            var shownItemTemplate = new DataTemplate();
            var hiddenHeaderLabel = new Label();
            var hiddenSeparator = new BoxView();
            var collectionHidden = new StackLayout();
            var hiddenItemTemplate = new DataTemplate();

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("CollectionShown", collectionShown);
            if (collectionShown.StyleId == null)
                collectionShown.StyleId = "CollectionShown";
            nameScope.RegisterName("CollectionHidden", collectionHidden);
            if (collectionHidden.StyleId == null)
                collectionHidden.StyleId = "CollectionHidden";
            this.CollectionShown = collectionShown;
            this.CollectionHidden = collectionHidden;

            this.SetBinding(Page.TitleProperty, Translate("PersonalizeHomePage"));
            this.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
            this.Resources.Add("BoolInverter", new InverseBoolConverter());
            this.Resources.Add("DragColorConverter", new DragColorConverter());

            mainLayout.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
            mainLayout.Spacing = 0d;

            headerLabel.Margin = new Thickness(16d, 16d, 0d, 0d);
            headerLabel.SetBinding(AutomationProperties.HelpTextProperty, Translate("AccessibilityHeader"));
            headerLabel.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
            headerLabel.HorizontalTextAlignment = TextAlignment.Start;
            headerLabel.SetDynamicResource(VisualElement.StyleProperty, "Label12");
            headerLabel.SetBinding(Label.TextProperty, Translate("HomePageOrderAndDisplay"));
            headerLabel.VerticalOptions = LayoutOptions.Center;
            mainLayout.Children.Add(headerLabel);

            descriptionLabel.Margin = new Thickness(16d);
            descriptionLabel.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
            descriptionLabel.SetValue(Label.FontAttributesProperty, new FontAttributesConverter().ConvertFromInvariantString("400"));
            descriptionLabel.FontSize = 14d;
            descriptionLabel.HorizontalTextAlignment = TextAlignment.Start;
            descriptionLabel.SetDynamicResource(VisualElement.StyleProperty, "Label6_2");
            descriptionLabel.SetBinding(Label.TextProperty, Translate("HomePageOrderAndDisplayText"));
            descriptionLabel.VerticalOptions = LayoutOptions.Center;
            mainLayout.Children.Add(descriptionLabel);

            grid.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
            grid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto,Auto,Auto,Auto,Auto"));
            grid.VerticalOptions = LayoutOptions.StartAndExpand;

            Grid.SetRow(shownHeaderLabel, 0);
            shownHeaderLabel.Margin = new Thickness(16d, 0d, 0d, 0d);
            shownHeaderLabel.SetBinding(AutomationProperties.HelpTextProperty, Translate("AccessibilityHeader"));
            shownHeaderLabel.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
            shownHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Label12");
            shownHeaderLabel.SetBinding(Label.TextProperty, Translate("HomePageCurrentlyDisplayed"));
            shownHeaderLabel.VerticalOptions = LayoutOptions.Center;
            grid.Children.Add(shownHeaderLabel);

            Grid.SetRow(shownSeparator, 1);
            shownSeparator.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
            shownSeparator.SetDynamicResource(VisualElement.StyleProperty, "BoxView1");
            grid.Children.Add(shownSeparator);

            Grid.SetRow(shownContainer, 2);
            shownContainer.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
            collectionShown.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
            collectionShown.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ItemsShown", BindingMode.OneWay));
            var shownTemplateLoader = new ShownItemTemplateLoader {
                parentValues = new object[] { shownItemTemplate, collectionShown, shownContainer, grid, mainLayout, mainScroll, this },
                root = this
            };
            ((IDataTemplate)shownItemTemplate).LoadTemplate = shownTemplateLoader.LoadDataTemplate;
            collectionShown.SetValue(BindableLayout.ItemTemplateProperty, shownItemTemplate);
            shownContainer.Children.Add(collectionShown);
            grid.Children.Add(shownContainer);

            Grid.SetRow(hiddenHeaderLabel, 3);
            hiddenHeaderLabel.Margin = new Thickness(16d, 0d, 0d, 0d);
            hiddenHeaderLabel.SetBinding(AutomationProperties.HelpTextProperty, Translate("AccessibilityHeader"));
            hiddenHeaderLabel.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
            hiddenHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Label12");
            hiddenHeaderLabel.SetBinding(Label.TextProperty, Translate("HomePageHidden"));
            hiddenHeaderLabel.VerticalOptions = LayoutOptions.Center;
            grid.Children.Add(hiddenHeaderLabel);

            Grid.SetRow(hiddenSeparator, 4);
            hiddenSeparator.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
            hiddenSeparator.SetDynamicResource(VisualElement.StyleProperty, "BoxView1");
            grid.Children.Add(hiddenSeparator);

            Grid.SetRow(collectionHidden, 5);
            collectionHidden.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
            collectionHidden.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ItemsHidden", BindingMode.OneWay));
            var hiddenTemplateLoader = new HiddenItemTemplateLoader {
                parentValues = new object[] { hiddenItemTemplate, collectionHidden, grid, mainLayout, mainScroll, this },
                root = this
            };
            ((IDataTemplate)hiddenItemTemplate).LoadTemplate = hiddenTemplateLoader.LoadDataTemplate;
            collectionHidden.SetValue(BindableLayout.ItemTemplateProperty, hiddenItemTemplate);
            grid.Children.Add(collectionHidden);

            mainLayout.Children.Add(grid);
            mainScroll.Content = mainLayout;
            this.SetValue(ContentPage.ContentProperty, mainScroll);
        }

        /// <summary>
        /// Builds the row of a shown block for the template of CollectionShown.
        /// </summary>
        private sealed class ShownItemTemplateLoader {
            internal object[] parentValues;
            internal HomepageSettingsPage root;

            internal object LoadDataTemplate() => root.LoadHomeBlockItemTemplate();
        }

        /// <summary>
        /// Builds the row of a hidden block for the template of CollectionHidden.
        /// </summary>
        private sealed class HiddenItemTemplateLoader {
            internal object[] parentValues;
            internal HomepageSettingsPage root;

            internal object LoadDataTemplate() => root.LoadDisabledHomeItemTemplate();
        }
    }
}
