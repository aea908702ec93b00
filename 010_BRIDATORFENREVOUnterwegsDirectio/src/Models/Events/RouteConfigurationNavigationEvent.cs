/*
 * Prism pub-sub event carrying RouteConfigurationNavigationEventParams through the event
 * aggregator; it adds no members.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using Prism.Events;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Models.Events
{
    public class RouteConfigurationNavigationEvent : PubSubEvent<RouteConfigurationNavigationEventParams>
    {

    }
}
