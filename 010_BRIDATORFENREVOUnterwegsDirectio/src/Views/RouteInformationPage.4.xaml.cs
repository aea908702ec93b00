using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views
{
    public partial class RouteInformationPage : BaseRegionContentView
    {
        /// <summary>
        /// Builds the item template for the route list; each card binds to one route item, so all
        /// paths below are relative to that item.
        /// </summary>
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
                // Alerts are shown according to the delay flag, not according to whether
                // Notifications has entries.
                card.SetBinding(RouteInformationCard.HasNotificationsProperty, new Binding("TripInfo.IsRouteDelayed"));
                // The command lives on the page's view model, not on the route item, so the
                // binding reads it through the element named RoutePage; if that name is not found,
                // the card gets no command.
                card.SetBinding(
                    RouteInformationCard.OpenDetailsCommandProperty,
                    new Binding("BindingContext.OpenDetailRouteInformationCommand", source: FindByName("RoutePage")));
                // Passes the whole route item, so the command knows which route's details to open.
                card.SetBinding(RouteInformationCard.OpenDetailsCommandParameterProperty, new Binding("."));
                return card;
            });
        }
    }
}
