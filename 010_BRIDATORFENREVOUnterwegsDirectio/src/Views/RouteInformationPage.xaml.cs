/*
 * Builds the route information view in code: an information block whose content holds a loading
 * card and a content stack bound to RoutesLoading through the inverse converter. That stack holds
 * error, no-routes, no-delays, route-list and no-more-delays sections, each toggled by a
 * view-model flag. Texts come from translation bindings and colors from theme color bindings keyed
 * into the application resources. Route cards reach the page's own view model through the page
 * registered as "RoutePage".
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Themes;
using BRIDATOR.FENREVO.Unterwegs.Common.Themes.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views
{
    /// <summary>
    /// Display the route information page
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RouteInformationPage : BaseRegionContentView
    {
        public RouteInformationPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The page itself under the name the item template reads the view model through.
        /// </summary>
        private RouteInformationPage RoutePage;

        /// <summary>
        /// The page is registered in its name scope first so that FindByName("RoutePage") in the
        /// item template, run when cards are created, finds it.
        /// </summary>
        private void InitializeComponent()
        {
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("RoutePage", this);
            if (StyleId == null)
            {
                StyleId = "RoutePage";
            }
            RoutePage = this;

            var boolConverter = new InverseBoolConverter();
            Resources = new ResourceDictionary();
            Resources.Add("BoolConverter", boolConverter);

            SetBinding(BackgroundColorProperty, ThemeColorBinding("BackgroundsBG"));

            // Header block
            var informationBlock = new InformationBlock();
            informationBlock.SetBinding(InformationBlock.TitleProperty, Translate("Routes"));
            informationBlock.SetBinding(InformationBlock.IsShowAllVisibleProperty, new Binding(nameof(RouteInformationPageViewModel.IsShowAllRoutesVisible)));
            informationBlock.SetBinding(InformationBlock.ShowAllCommandProperty, new Binding(nameof(RouteInformationPageViewModel.ShowAllRoutesCommand)));

            var mainLayout = new StackLayout();

            var loadingCard = new DataLoadingCard();
            loadingCard.SetBinding(IsVisibleProperty, new Binding(nameof(RouteInformationPageViewModel.RoutesLoading)));
            loadingCard.SetBinding(DataLoadingCard.LoadingTextProperty, Translate("LoadingText"));
            mainLayout.Children.Add(loadingCard);

            var contentLayout = new StackLayout
            {
                Spacing = 16d,
                Padding = new Thickness(0d)
            };
            contentLayout.SetBinding(IsVisibleProperty, new Binding(nameof(RouteInformationPageViewModel.RoutesLoading), converter: boolConverter));

            // Error card
            var errorCard = new MessageCard();
            errorCard.SetBinding(IsVisibleProperty, new Binding(nameof(RouteInformationPageViewModel.IsErrorCardVisible)));
            errorCard.SetDynamicResource(StyleProperty, "MessageCardWarning");

            var errorLayout = new StackLayout { Spacing = 8d };

            var errorLabel = new Label();
            errorLabel.SetBinding(Label.TextProperty, Translate("RoutesLoadingErrorText"));
            errorLabel.SetDynamicResource(StyleProperty, "TELRARABodyLRegular");
            errorLabel.SetBinding(Label.TextColorProperty, ThemeColorBinding("SurfacesOnSurfacesMediumContrast"));
            errorLayout.Children.Add(errorLabel);

            var reloadButton = new TelraraButton();
            reloadButton.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
            reloadButton.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
            reloadButton.SetValue(TelraraButton.DisableHorizontalPaddingProperty, true);
            reloadButton.SetDynamicResource(StyleProperty, "TelraraButtonAAOrangeText");
            reloadButton.SetValue(TelraraButton.LeadingIconSourceProperty, "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Loading.svg");
            reloadButton.SetBinding(TelraraButton.TextProperty, Translate("LoadingButtonText"));
            reloadButton.SetBinding(TelraraButton.CommandProperty, new Binding(nameof(RouteInformationPageViewModel.UpdateRoutesCommand)));
            errorLayout.Children.Add(reloadButton);

            errorCard.SetValue(MessageCard.CardContentProperty, errorLayout);
            contentLayout.Children.Add(errorCard);

            // No routes card
            var noRoutesCard = new SimpleCard();
            noRoutesCard.SetBinding(IsVisibleProperty, new Binding(nameof(RouteInformationPageViewModel.IsNoRoutesCardVisible)));

            var noRoutesLayout = new StackLayout { Spacing = 12d };

            var emptyRoutesLabel = new Label();
            emptyRoutesLabel.SetBinding(Label.TextProperty, Translate("EmptyRoutesText"));
            emptyRoutesLabel.SetDynamicResource(StyleProperty, "TELRARABodyLRegular");
            emptyRoutesLabel.SetBinding(Label.TextColorProperty, ThemeColorBinding("SurfacesOnSurfacesMediumContrast"));
            noRoutesLayout.Children.Add(emptyRoutesLabel);

            var addRouteButton = new TelraraButton();
            addRouteButton.SetBinding(TelraraButton.TextProperty, Translate("AddRouteButtonText"));
            addRouteButton.SetValue(TelraraButton.LeadingIconSourceProperty, "BRIDATOR.FENREVO.Unterwegs.Common.Resources.PlusWhite.svg");
            addRouteButton.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
            addRouteButton.SetBinding(TelraraButton.CommandProperty, new Binding(nameof(RouteInformationPageViewModel.AddRouteCommand)));
            addRouteButton.SetDynamicResource(StyleProperty, "TelraraButtonOrangeTonal");
            noRoutesLayout.Children.Add(addRouteButton);

            noRoutesCard.Content = noRoutesLayout;
            contentLayout.Children.Add(noRoutesCard);

            // No delays card
            var noDelaysCard = new MessageCard();
            noDelaysCard.SetBinding(IsVisibleProperty, new Binding(nameof(RouteInformationPageViewModel.IsNoDelaysCardVisible)));
            noDelaysCard.SetDynamicResource(StyleProperty, "MessageCardGood");

            var noDelaysLabel = new Label();
            noDelaysLabel.SetBinding(Label.TextProperty, Translate("NoDelaysCardText"));
            noDelaysLabel.SetDynamicResource(StyleProperty, "TELRARABodyLRegular");
            noDelaysLabel.SetBinding(Label.TextColorProperty, ThemeColorBinding("SurfacesOnSurfacesSuccess"));

            noDelaysCard.SetValue(MessageCard.CardContentProperty, noDelaysLabel);
            contentLayout.Children.Add(noDelaysCard);

            // Route list
            var routesLayout = new StackLayout { Spacing = 16d };
            routesLayout.SetBinding(IsVisibleProperty, new Binding(nameof(RouteInformationPageViewModel.IsErrorCardVisible), converter: boolConverter));
            routesLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding(nameof(RouteInformationPageViewModel.Routes)));

            var routeTemplate = CreateRouteInformationCardTemplate();
            routesLayout.SetValue(BindableLayout.ItemTemplateProperty, routeTemplate);
            contentLayout.Children.Add(routesLayout);

            // No more delays card
            var noMoreDelaysCard = new MessageCard();
            noMoreDelaysCard.SetBinding(IsVisibleProperty, new Binding(nameof(RouteInformationPageViewModel.IsNoMoreDelaysCardVisible)));
            noMoreDelaysCard.SetDynamicResource(StyleProperty, "MessageCardGoodNeutral");

            var noMoreDelaysLabel = new Label();
            noMoreDelaysLabel.SetBinding(Label.TextProperty, Translate("NoMoreDelaysCardText"));
            noMoreDelaysLabel.SetDynamicResource(StyleProperty, "TELRARABodyLRegular");
            noMoreDelaysLabel.SetBinding(Label.TextColorProperty, ThemeColorBinding("SurfacesOnSurfacesSuccess"));

            noMoreDelaysCard.SetValue(MessageCard.CardContentProperty, noMoreDelaysLabel);
            contentLayout.Children.Add(noMoreDelaysCard);

            mainLayout.Children.Add(contentLayout);
            informationBlock.BlockContent = mainLayout;
            Content = informationBlock;
        }

        private static BindingBase Translate(string key)
        {
            return new TranslateExtension { Text = key }.ProvideValue(null);
        }

        private static BindingBase ThemeColorBinding(string colorKey)
        {
            // The key must name a ThemeColor entry in the application resources, since the value
            // is cast to that type.
            var extension = new ThemeColorBindingExtension
            {
                ThemeColor = (ThemeColor)Application.Current.Resources[colorKey]
            };
            return ((IMarkupExtension<BindingBase>)extension).ProvideValue(null);
        }

        private DataTemplate CreateRouteInformationCardTemplate()
        {
            return new DataTemplate(() =>
            {
                var card = new RouteInformationCard
                {
                    Margin = new Thickness(0, 2.5)
                };
                card.SetDynamicResource(VisualElement.StyleProperty, "RouteInformationCard");
                card.SetBinding(RouteInformationCard.DestinationFromProperty, new Binding("DestinationFrom"));
                card.SetBinding(RouteInformationCard.DestinationToProperty, new Binding("DestinationTo"));
                card.SetBinding(RouteInformationCard.NormalTimeMinutesProperty, new Binding("TripInfo.NormalTimeMinutes"));
                card.SetBinding(RouteInformationCard.DelayMinutesProperty, new Binding("TripInfo.DelayMinutes"));
                card.SetBinding(RouteInformationCard.PushDefinitionsProperty, new Binding("Notifications"));
                card.SetBinding(RouteInformationCard.IsSameRouteProperty, new Binding("TripInfo.IsSameRoute"));
                card.SetBinding(RouteInformationCard.HasNotificationsProperty, new Binding("TripInfo.IsRouteDelayed"));
                // Each card's binding context is its route item, so the command is read from the
                // page's BindingContext instead.
                card.SetBinding(
                    RouteInformationCard.OpenDetailsCommandProperty,
                    new Binding("BindingContext.OpenDetailRouteInformationCommand", source: FindByName("RoutePage")));
                // "." binds the route item itself as the parameter.
                card.SetBinding(RouteInformationCard.OpenDetailsCommandParameterProperty, new Binding("."));
                return card;
            });
        }
    }
}
