using Prism.Events;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Events
{
    /// <summary>
    /// Event that reloads custom Xamarin.Forms.Image
    /// </summary>
    public class CustomImageReloadEvent : PubSubEvent
    {
    }
}
