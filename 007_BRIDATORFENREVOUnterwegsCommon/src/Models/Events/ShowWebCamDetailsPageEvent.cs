/*
 * Prism event carrying an origin, the selected webcam, a list of webcams and a show flag that
 * defaults to true; all are read-only after construction.
 */
using Prism.Events;
using System.Collections.Generic;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Events
{
    public class ShowWebCamDetailsPageEventParams
    {
        public ShowWebCamDetailsPageEventParams(ShowWebCamOrigin origin, WebCamModel model, IList<WebCamModel> models, bool show = true)
        {
            Origin = origin;
            SelectedModel = model;
            // The list reference is stored as given, so later changes the publisher makes to that
            // list are visible to subscribers.
            Models = models;
            Show = show;
        }

        public IList<WebCamModel> Models { get; }

        public ShowWebCamOrigin Origin { get; }

        public WebCamModel SelectedModel { get; }

        public bool Show { get; }
    }

    public class ShowWebCamPageContentEvent : PubSubEvent<ShowWebCamDetailsPageEventParams>
    {
    }
}
