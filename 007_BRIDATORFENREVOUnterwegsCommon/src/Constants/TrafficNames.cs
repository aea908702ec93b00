/*
 * Groups traffic view and region name strings into three blocks separated by blank lines:
 * construction-site and message names first, then names mostly starting with Traffic, then five
 * Region names. The blocks are layout only; each member is an independent const, and neither
 * grouping nor order changes any value.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Constants
{
    /// <summary>
    /// View and region names for the traffic area, built with nameof, so each value always equals
    /// bridator identifier. Renaming an identifier changes the string it supplies.
    /// </summary>
    public static class TrafficNames
    {
        /// <summary>
        /// The first two names use the prefix ConstrictionSites, while the carousel names below use
        /// ConstructionSites; since each string equals its identifier, a lookup must match each
        /// spelling exactly.
        /// </summary>
        public const string ConstrictionSitesNavigationRegion = nameof(ConstrictionSitesNavigationRegion);
        public const string ConstrictionSitesNavigationView = nameof(ConstrictionSitesNavigationView);
        public const string ConstructionSitesWebCamCarouselMainPageView = nameof(ConstructionSitesWebCamCarouselMainPageView);
        public const string ConstructionSitesWebCamCarouselMapPageView = nameof(ConstructionSitesWebCamCarouselMapPageView);
        public const string ConstructionSiteWebCamCarouselView = nameof(ConstructionSiteWebCamCarouselView);
        public const string EmergencyMessagePageView = nameof(EmergencyMessagePageView);
        public const string InformationMessagesPageView = nameof(InformationMessagesPageView);

        public const string TrafficCloseByView = nameof(TrafficCloseByView);
        public const string TrafficFavoritesView = nameof(TrafficFavoritesView);
        public const string TrafficNavigationRegion = nameof(TrafficNavigationRegion);
        public const string TrafficNavigationView = nameof(TrafficNavigationView);
        public const string TrafficRegion = nameof(TrafficRegion);
        public const string TrafficRoutesView = nameof(TrafficRoutesView);
        public const string TrafficWebCamCarouselMainPageView = nameof(TrafficWebCamCarouselMainPageView);
        public const string TrafficWebCamCarouselMapPageView = nameof(TrafficWebCamCarouselMapPageView);
        public const string TrafficWebCamCarouselView = nameof(TrafficWebCamCarouselView);
        public const string WaitingTimeView = nameof(WaitingTimeView);

        public const string TrafficInformationRegion = nameof(TrafficInformationRegion);
        /// <summary>
        /// TrafficClosebyRegion has a lowercase b, unlike TrafficCloseByView; ordinal string
        /// comparison treats such casing as different text, so callers must match it exactly.
        /// </summary>
        public const string TrafficClosebyRegion = nameof(TrafficClosebyRegion);
        public const string TrafficMessagesRegion = nameof(TrafficMessagesRegion);
        public const string TrafficConstructionRegion = nameof(TrafficConstructionRegion);
        public const string TrafficBordertimesRegion = nameof(TrafficBordertimesRegion);
    }
}
