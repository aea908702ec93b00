/*
 * Extends IMatomoAnalytics with TrackEvent overloads that take the app's category and action
 * enums, adding first an optional name and then a nullable value.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.CommonLibraries.Matomo;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    public interface IMatomoAnalyticsDecorator : IMatomoAnalytics
    {
        void TrackEvent(MatomoCategory category, MatomoAction action);

        void TrackEvent(MatomoCategory category, MatomoAction action, string name);

        void TrackEvent(MatomoCategory category, MatomoAction action, string name, int? value);
    }
}
