/*
 * Prism event whose payload class is empty, so publishing it serves only as a signal.
 */
using Prism.Events;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Events
{
    public class RegionContentRefreshedEventParams { }

    public class RegionContentRefreshedEvent : PubSubEvent<RegionContentRefreshedEventParams>
    { }
}
