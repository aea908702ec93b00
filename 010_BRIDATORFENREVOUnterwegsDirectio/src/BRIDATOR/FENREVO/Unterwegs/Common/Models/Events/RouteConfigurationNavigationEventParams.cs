/*
 * Immutable parameter object that carries a route model, a direction flag and an optional trip;
 * the constructor sets each get-only property once, and by default the flag is forward and the
 * trip is null.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Events
{
    public class RouteConfigurationNavigationEventParams
    {
        public RouteConfigurationNavigationEventParams(RouteModel model, bool forwardNavigation = true, TripModel trip = null)
        {
            Model = model;
            ForwardNavigation = forwardNavigation;
            Trip = trip;
        }

        public bool ForwardNavigation { get; }
        public RouteModel Model { get; }
        public TripModel Trip { get; }
    }
}
