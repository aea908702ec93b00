/*
 * Payload-less Prism pub/sub event; publishing it sends no data to subscribers.
 */
using Prism.Events;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Events
{
    public class CheckTabBarRequestEvent : PubSubEvent
    {
    }
}
