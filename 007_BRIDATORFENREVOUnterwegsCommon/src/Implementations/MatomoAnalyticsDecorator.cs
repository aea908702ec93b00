using BRIDATOR.FENREVO.CommonLibraries.Matomo;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <summary>
    /// Hands the tracking on to the registered Matomo analytics, with the enum descriptions as
    /// category and action texts, and only while the user allows tracking.
    /// </summary>
    public class MatomoAnalyticsDecorator : IMatomoAnalyticsDecorator
    {
        private readonly IMatomoAnalytics _matomoAnalytics;
        private readonly ISettings _settings;

        /// <summary>
        /// Initializes a new instance of the <see cref="MatomoAnalyticsDecorator"/> class.
        /// </summary>
        public MatomoAnalyticsDecorator(IMatomoAnalytics matomoAnalytics, ISettings settings)
        {
            _matomoAnalytics = matomoAnalytics;
            _settings = settings;
        }

        private bool IsTrackingAllowed => _settings.Global().AllowMatomoTracking;

        /// <inheritdoc />
        public void TrackPage(string title, string url)
        {
            if (IsTrackingAllowed)
            {
                _matomoAnalytics.TrackPage(title, url);
            }
        }

        /// <inheritdoc />
        public void TrackEvent(string category, string action, string name = null, int? value = null)
        {
            if (IsTrackingAllowed)
            {
                _matomoAnalytics.TrackEvent(category, action, name, value);
            }
        }

        /// <inheritdoc />
        public void TrackEvent(MatomoCategory category, MatomoAction action)
        {
            TrackEvent(category, action, null, null);
        }

        /// <inheritdoc />
        public void TrackEvent(MatomoCategory category, MatomoAction action, string name)
        {
            TrackEvent(category, action, name, null);
        }

        /// <inheritdoc />
        public void TrackEvent(MatomoCategory category, MatomoAction action, string name, int? value)
        {
            TrackEvent(CommonHelper.GetDescription(category), CommonHelper.GetDescription(action), name, value);
        }
    }
}
