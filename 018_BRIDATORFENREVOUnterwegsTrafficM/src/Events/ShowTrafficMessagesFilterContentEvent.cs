/*
 * Defines a Prism pub/sub event whose immutable payload is one flag for showing or hiding filter
 * content.
 */
using Prism.Events;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.Events
{
    public class ShowTrafficMessagesFilterContentEvent : PubSubEvent<ShowTrafficMessagesFilterEventParams>
    {
    }

    public class ShowTrafficMessagesFilterEventParams
    {
        /// <summary>
        /// Omitting the argument yields true.
        /// </summary>
        public ShowTrafficMessagesFilterEventParams(bool show = true)
        {
            Show = show;
        }

        public bool Show { get; }
    }
}
