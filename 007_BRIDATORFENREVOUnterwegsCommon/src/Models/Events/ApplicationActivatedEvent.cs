/*
 * Declares two Prism pub-sub events, one for app initialization and one for activation, each with
 * an empty payload class that carries no data.
 */
using Prism.Events;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Events
{
    public class ApplicationInitializedEventParams
    {
    }

    public class ApplicationInitializedEvent : PubSubEvent<ApplicationInitializedEventParams>
    { }

    public class ApplicationActivatedEvent : PubSubEvent<ApplicationActivatedEventParams>
    {
    }

    public class ApplicationActivatedEventParams { }
}
