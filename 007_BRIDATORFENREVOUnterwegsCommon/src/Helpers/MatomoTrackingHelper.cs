using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Helpers
{
    /// <summary>
    /// Tracking of user actions that also give the user a message.
    /// </summary>
    public static class MatomoTrackingHelper
    {
        /// <summary>
        /// Tracks that a webcam was added to or removed from the favourites and returns the message
        /// for the user.
        /// </summary>
        public static string TrackFavoriteWebcam(IMatomoAnalyticsDecorator matomoAnalytics, bool isFavorite)
        {
            matomoAnalytics?.TrackEvent(MatomoCategory.Usage, isFavorite ? MatomoAction.ItemCreated : MatomoAction.ItemRemoved, "Webcam favorite");
            return TranslationHelper.GetResource(isFavorite ? TranslationKeys.WebcamClickFavoriteAdd : TranslationKeys.WebcamClickFavoriteDelete);
        }
    }
}
