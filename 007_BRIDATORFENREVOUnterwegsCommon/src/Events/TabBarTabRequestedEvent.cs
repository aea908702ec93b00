using Prism.Events;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Events
{
    /// <summary>
    /// Event whose payload is an object of type "TabBarTabRequestedEventParams".
    /// </summary>
    public class TabBarTabRequestedEvent : PubSubEvent<TabBarTabRequestedEventParams>
    {
    }
}
