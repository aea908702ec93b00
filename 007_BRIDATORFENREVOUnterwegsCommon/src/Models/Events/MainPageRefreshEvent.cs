/*
 * Prism event named for refreshing the main page; its payload class carries no data.
 */
using Prism.Events;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Events
{
    public class MainPageRefreshEvent : PubSubEvent<MainPageRefreshEventParams>
    {
    }

    public class MainPageRefreshEventParams { }
}
