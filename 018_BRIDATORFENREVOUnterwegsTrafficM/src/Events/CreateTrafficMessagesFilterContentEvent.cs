/*
 * Defines a Prism pub/sub event whose payload carries KmFrom and KmTo as immutable strings.
 */
using Prism.Events;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.Events
{
    public class CreateTrafficMessagesFilterContentEvent : PubSubEvent<CreateTrafficMessagesFilterEventParams>
    {
    }
    public class CreateTrafficMessagesFilterEventParams
    {
        /// <summary>
        /// Stores both strings unchecked, so subscribers must handle null or non-numeric values.
        /// </summary>
        public CreateTrafficMessagesFilterEventParams(string kmFrom, string kmTo)
        {
            KmFrom = kmFrom;
            KmTo = kmTo;
        }

        public string KmFrom { get; }
        public string KmTo { get; }
    }
}
