/*
 * Names every operation whose duration the app measures, from page loads and data loading to
 * distance calculations and location lookups. A caller passes one member to
 * IPerformanceManager.Start and the same member to Stop to bracket one measurement.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    /// <summary>
    /// Suffixes _OD, _DD and _FX group metrics; members without one stay ungrouped. Results are
    /// keyed by member, so renaming one splits bridator history.
    /// </summary>
    public enum PerformanceMetric
    {
        /// <summary>
        /// Undefined is value 0, so a PerformanceMetric field that was never assigned reads as
        /// Undefined.
        /// </summary>
        Undefined,
        /// <summary>
        /// Values are implicit and follow declaration order (Undefined is 0, this member 1, and so
        /// on), so inserting or moving a member changes the number of every member after it;
        /// anything that stores the number rather than the name would then map old entries to the
        /// wrong metric.
        /// </summary>
        ChargingStationsCloseByPageLoading_OD,
        ChargingStationsMainPageLoading_FX,
        ChargingStationsSearchPageLoading_OD,
        ConstructionSitesStreetsPageLoading_DD,
        DataInitializationPushNotifications_DD,
        DataLoadingRoads_DD,
        DataLoadingJunctions_DD,
        DataLoadingWebCams_DD,
        DataLoadingEChargingStations_DD,
        DataLoadingRestStations_DD,
        DataLoadingSalesLocations_DD,
        DataLoadingParkAndRide_DD,
        MainPageLoading_FX,
        MainPageRefreshAllHomeBlocksLoading_DD,
        ParkAndDriveCloseByPageLoadingFromCache_OD,
        ParkAndDriveCloseByPageLoadingFromBackend_DD,
        SplashScreenLoading_FX,
        RegionFavoritesCarouselLoadingFromCache_OD,
        RegionFavoritesCarouselLoadingFromBackend_DD,
        RegionFenrevoNewsLoadingFromCache_OD,
        RegionFenrevoNewsLoadingFromBackend_DD,
        RegionRoutesLoadingFromCache_OD,
        RegionRoutesLoadingFromBackend_DD,
        RegionTollProductsLoadingStaticData_FX,
        RegionTollProductsLoadingFromBackend_DD,
        RegionCloseByMapLoadingStaticData_FX,
        RegionCloseByMapLoadingFromBackend_DD,
        RestAreasCloseByPageLoadingFromCache_OD,
        RestAreasCloseByPageLoadingFromBackend_DD,
        RestAreasStartPageLoading_FX,
        RestAreasStreetSelectionPageLoading_DD,
        RouteDetailsPageAlternativeRouteLoading_DD,
        RouteDetailsPageLoading_FX,
        RouteDetailsPageRouteLoading_DD,
        StreetSelectionGroupAndFilteringItems_OD,
        StreetSelectionSelectingCountry_OD,
        StreetSelectionSelectingRoad_OD,
        StreetSelectionTapCountryIcon_OD,
        /// <summary>
        /// These two, like ShowAllProductsInAllProductsPage and SalesLocationFilter at the end,
        /// carry none of the three suffixes and so stay ungrouped.
        /// </summary>
        TrafficMessagesCloseByPageLoadingFromCache,
        TrafficMessagesCloseByPageLoadingFromBackend,
        TrafficMessagesStartPageLoading_FX,
        TrafficMessagesStreetsPageLoading_DD,
        WebCamsCarouselPageLoadingFromMainPageFromBackend_DD,
        WebCamsCarouselPageLoadingFromMainPageFromCache_OD,
        WebCamsCloseByFindObjectsInSurroundingArea_OD,
        WebCamsFavoriteLoadingFromCache_OD,
        WebCamsFavoriteLoadingFromBackend_DD,
        WebCamsStartPageLoading_FX,
        WebCamsStreetSelectionPageLoading_DD,

        GetCurrentLocation_FX,
        GetCurrentLocationAddress_DD,
        DestinationPageLoading_FX,

        /// <summary>
        /// All five distance calculations end in _OD and therefore share one group.
        /// </summary>
        DistanceCalculationChargingStations_OD,
        DistanceCalculationWebCameras_OD,
        DistanceCalculationSalesLocations_OD,
        DistanceCalculationRestAreas_OD,
        DistanceCalculationParkAndDrive_OD,
        ShowAllProductsInAllProductsPage,
        SalesLocationFilter,
    }
}
