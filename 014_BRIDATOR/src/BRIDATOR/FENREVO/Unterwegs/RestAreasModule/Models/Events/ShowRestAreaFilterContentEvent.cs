/*
 * Prism pub/sub event whose payload tells subscribers whether to show the rest area filter
 * content; the flag defaults to true.
 */
using Prism.Events;

namespace BRIDATOR.FENREVO.Unterwegs.RestAreasModule.Models.Events
{
    public class ShowRestAreaFilterContentEvent : PubSubEvent<ShowRestAreaFilterEventParams>
    {
    }

    public class ShowRestAreaFilterEventParams
    {
        public ShowRestAreaFilterEventParams(bool show = true)
        {
            Show = show;
        }

        public bool Show { get; }
    }
}
