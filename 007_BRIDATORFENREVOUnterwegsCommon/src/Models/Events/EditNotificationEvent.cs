/*
 * Prism event carrying a route notification to edit, a show flag that defaults to true and an
 * index that defaults to -1; all three are fixed at construction.
 */
using Prism.Events;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Events
{
    public class EditNotificationEventParams
    {
        public EditNotificationEventParams(RouteNotificationModel model, bool show = true, int index = -1)
        {
            Model = model;
            Show = show;
            Index = index;
        }

        public RouteNotificationModel Model { get; }

        public bool Show { get; }
        public int Index { get; }
    }

    public class EditNotificationEvent : PubSubEvent<EditNotificationEventParams>
    { }
}
