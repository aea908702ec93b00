/*
 * Shows the details of one product. When the bindable Details property changes, OnPropertyChanged
 * checks whether the value is a SoldProductModel or a PostPayConfigModel and fills ProductBox, the
 * two detail labels and InformationBox for that case. ShowSoldProductLabels runs first in each
 * branch to switch which buttons and labels are visible. For sold products, FormatInformationText
 * builds an HTML-styled validity text and hands trip-based special-toll tickets to
 * HandleSonderMautTripTextFormat. Close, IsPostPayConfigShown and IsSoldProductShown are plain
 * properties that raise change notifications only when the value differs.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Prism.Commands;
using System;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductDetailsView : ContentView
    {
        /// <summary>
        /// A one-way bindable property with a null default. A binding writes it through SetValue
        /// and not through the CLR setter, so the view is filled in OnPropertyChanged rather than
        /// in the setter.
        /// </summary>
        public static readonly BindableProperty DetailsProperty =
            BindableProperty.Create(propertyName: nameof(Details),
                                    returnType: typeof(ProductModel),
                                    declaringType: typeof(ProductDetailsView),
                                    defaultValue: default(ProductModel),
                                    defaultBindingMode: BindingMode.OneWay);


        /// <summary>
        /// Backing fields for ordinary notifying properties. Unlike Details, these are not bindable
        /// properties.
        /// </summary>
        private DelegateCommand close;
        private bool isPostPayConfigShown;
        private bool isSoldProductShown;

        public DelegateCommand Close
        {
            get => close;
            set
            {
                if (Equals(close, value))
                {
                    return;
                }

                close = value;
                OnPropertyChanged(nameof(Close));
            }
        }

        public ProductModel Details
        {
            get => (ProductModel)GetValue(DetailsProperty);
            set
            {
                // A value equal to the current one is ignored. SetValue already raises a
                // notification for a changed value, so a change made through this setter reaches
                // OnPropertyChanged twice and the view is filled twice.
                if (Equals(Details, value))
                {
                    return;
                }

                SetValue(DetailsProperty, value);
                OnPropertyChanged(nameof(Details));
            }
        }

        public bool IsPostPayConfigShown
        {
            get => isPostPayConfigShown;
            set
            {
                if (isPostPayConfigShown == value)
                {
                    return;
                }

                isPostPayConfigShown = value;
                OnPropertyChanged(nameof(IsPostPayConfigShown));
            }
        }

        public bool IsSoldProductShown
        {
            get => isSoldProductShown;
            set
            {
                if (isSoldProductShown == value)
                {
                    return;
                }

                isSoldProductShown = value;
                OnPropertyChanged(nameof(IsSoldProductShown));
            }
        }

        public ProductDetailsView() => InitializeComponent();

        /// <summary>
        /// Every property change passes through here, but only a non-null Details fills the view.
        /// Setting Details to null, or to a model of any other type, leaves the previous content on
        /// screen.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == DetailsProperty.PropertyName && Details != null)
            {
                if (Details is SoldProductModel model)
                {
                    ShowSoldProductLabels(true);

                    ProductBox.ProductModel = model;
                    ProductBox.IconSource = model.IconSource;
                    ProductBox.DescriptionTopText = model.LicensePlateNumber;
                    ProductBox.DescriptionCenterText = model.ProductName;
                    ProductBox.DescriptionBottomText = model.AnnualCardOrSubscription;
                    ProductBox.ValidnessText = model.ValidityText;
                    // The wallet download command receives the ticket id as bridator parameter.
                    HyperLinkButtonWallet.CommandParameter = model.TicketId;
                    LabelFirstDetail.Text = model.TicketNumber;
                    // The second detail label is cleared for sold products, and
                    // ShowSoldProductLabels has also just hidden it.
                    LabelSecondDetail.Text = string.Empty;
                    FormatInformationText(model);
                }
                else if (Details is PostPayConfigModel model2)
                {
                    ShowSoldProductLabels(false);

                    ProductBox.ProductModel = model2;
                    ProductBox.IconSource = model2.IconSource;
                    ProductBox.DescriptionTopText = model2.LicensePlateNumber;
                    // Post-pay configurations show fixed translated texts in the centre and bottom
                    // lines instead of values from the model.
                    ProductBox.DescriptionCenterText = Helpers.TranslationHelper.GetResource(RESX.TranslationKeys.FLEX);
                    ProductBox.DescriptionBottomText = Helpers.TranslationHelper.GetResource(RESX.TranslationKeys.DigitalRouteToll);
                    ProductBox.ValidnessText = model2.ValidityText;
                    LabelFirstDetail.Text = model2.TripCount.ToString();
                    // The "d" format gives the short date pattern of the current culture.
                    LabelSecondDetail.Text = model2.CreatedDate.ToString("d");
                    InformationBox.Text = Helpers.TranslationHelper.GetResource(RESX.TranslationKeys.FlexProductHint);
                }
            }
        }

        /// <summary>
        /// Builds an optional lead text chosen by product kind, then a bold day count. Vignettes
        /// and yearly special-toll passes get a lead text. Other products get only the day count.
        /// Trip-based special-toll tickets replace the whole text and return early, so TextMargin
        /// is not set for them.
        /// </summary>
        private void FormatInformationText(SoldProductModel product)
        {
            var stringBuilder = new StringBuilder();

            if (product.IsVignette)
            {
                stringBuilder.Append(Helpers.TranslationHelper.GetResource(RESX.TranslationKeys.VignetteValidForDays));
            }
            else if (product.IsSondermaut)
            {
                switch (product.TicketType)
                {
                    case Implementations.BackendServices.DiVi.Models.Enums.TicketType.SondermautYearly:
                        stringBuilder.Append(Helpers.TranslationHelper.GetResource(RESX.TranslationKeys.AnnualPassValidForDays));
                        break;
                    case Implementations.BackendServices.DiVi.Models.Enums.TicketType.SondermautTrips:
                        stringBuilder.Append(HandleSonderMautTripTextFormat(product));
                        // Update the InformationBox text
                        InformationBox.Text = stringBuilder.ToString();
                        return; // Return early since we've handled this case
                }
            }

            // Common formatting for days validity
            stringBuilder.Append(" <strong style=\"color:black\">");
            // A start date still in the future shows days until validity begins; otherwise it
            // shows days until ValidTo. A null ValidTo yields a null argument, which AppendFormat
            // renders as an empty string.
            if (product.ValidFrom.HasValue && product.ValidFrom.Value > System.DateTime.Now)
            {
                stringBuilder.AppendFormat(Helpers.TranslationHelper.GetResource(RESX.TranslationKeys.ValidInDays),
                    GetDayDifference(product.ValidFrom));
            }
            else
            {
                stringBuilder.AppendFormat(Helpers.TranslationHelper.GetResource(RESX.TranslationKeys.ValidForDays),
                    GetDayDifference(product.ValidTo));
            }
            stringBuilder.Append("</strong>");

            InformationBox.Text = stringBuilder.ToString();
            InformationBox.TextMargin = new Thickness(0, 10, 0, 0);
        }

        /// <summary>
        /// Measures against midnight today and truncates. For example, a ValidTo three and a half
        /// days ahead gives 3. Math.Abs turns a date that has passed into a positive count too.
        /// </summary>
        private int? GetDayDifference(DateTime? date)
            => date.HasValue ? (int)Math.Abs((date.Value - DateTime.Today).TotalDays) : (int?)null;
        
        /// <summary>
        /// Returns HTML-styled text for trip-based special-toll tickets. It lists one line per
        /// route when more than one route is known, otherwise it gives a single remaining-trips
        /// sentence.
        /// </summary>
        private string HandleSonderMautTripTextFormat(SoldProductModel product)
        {
            string numberOfRemainingPasses;
            // Shows "remaining of total" only when some passes are used. For example, 3 of 10 is
            // formatted with NumberOfNumber, while 10 of 10 is shown as just "10".
            if (product.NumberOfRemainingPasses < product.NumberOfPasses)
            {
                numberOfRemainingPasses = string.Format(Helpers.TranslationHelper.GetResource(RESX.TranslationKeys.NumberOfNumber), product.NumberOfRemainingPasses, product.NumberOfPasses);
            }
            else
            {
                numberOfRemainingPasses = product.NumberOfRemainingPasses.ToString();
            }

            var text = new StringBuilder();

            // If we have remaining transits per route and there's more than one route
            if (product.RemainingTransitsPerRoute?.Count > 1)
            {
                // Each route becomes its prefix, a colon if the prefix lacks one, the bold trip
                // count and a line break. Singular is chosen only for exactly one remaining
                // transit. A null prefix appends nothing, and the null EndsWith result is not
                // false, so no colon is added either.
                product.RemainingTransitsPerRoute.ForEach(transit =>
                {
                    text.Append(transit.RoutePrefix ?? "");
                    if (transit.RoutePrefix?.EndsWith(":") == false)
                    {
                        text.Append(":");
                    }

                    text.Append(" <strong style=\"color:black\">");
                    if (transit.RemainingTransits == 1)
                    {
                        text.AppendFormat(Helpers.TranslationHelper.GetResource(RESX.TranslationKeys.TripSingular), transit.RemainingTransits);
                    }
                    else
                    {
                        text.AppendFormat(Helpers.TranslationHelper.GetResource(RESX.TranslationKeys.TripPlural), transit.RemainingTransits);
                    }
                    text.Append("</strong>");
                    text.Append("<br>");
                });
            }
            else
            {
                text.Append(" <strong style=\"color:black\">");
                // Singular or plural is chosen by the total NumberOfPasses, not by the remaining
                // count. The bold fragment is then passed as the argument to the TripsLeft
                // template, and a new builder is started so the fragment is not duplicated.
                if (product.NumberOfPasses == 1)
                {
                    text.AppendFormat(Helpers.TranslationHelper.GetResource(RESX.TranslationKeys.TripSingular), numberOfRemainingPasses);
                    text.Append("</strong>");
                    text = new StringBuilder().AppendFormat(Helpers.TranslationHelper.GetResource(RESX.TranslationKeys.TripsLeftSingular), text.ToString());
                }
                else
                {
                    text.AppendFormat(Helpers.TranslationHelper.GetResource(RESX.TranslationKeys.TripPlural), numberOfRemainingPasses);
                    text.Append("</strong>");
                    text = new StringBuilder().AppendFormat(Helpers.TranslationHelper.GetResource(RESX.TranslationKeys.TripsLeftPlural), text.ToString());
                }
            }

            return text.ToString();
        }

        /// <summary>
        /// True shows the product-id and wallet buttons of a sold product. False shows the second
        /// label and the trip-count, flex-activation and details buttons of a post-pay
        /// configuration. The two groups never show at the same time.
        /// </summary>
        private void ShowSoldProductLabels(bool showSoldProductLabels)
        {
            HyperLinkButtonProductId.IsVisible = showSoldProductLabels;
            HyperLinkButtonWallet.IsVisible = showSoldProductLabels;
            LabelSecondDetail.IsVisible = !showSoldProductLabels;
            HyperLinkButtonTripCount.IsVisible = !showSoldProductLabels;
            HyperLinkButtonFlexActivation.IsVisible = !showSoldProductLabels;
            HyperLinkButtonDetails.IsVisible = !showSoldProductLabels;
        }
    }
}
