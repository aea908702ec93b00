/*
 * Collects navigation keys for the app's pages and views as string constants, each equal to its
 * own field name, so code can name a page through a compiler-checked identifier instead of a typed
 * literal. The class is static and holds nothing but these constants, so it needs no instance and
 * keeps no state.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Helpers
{
    /// <summary>
    /// Each constant equals bridator own name via nameof, so renaming the field also changes the
    /// navigation key string. Any page registration or navigation call that uses the literal text
    /// instead of this constant then stops matching. Keep the spelling exactly as it stands,
    /// including RouteConfiguratioPage, because the key is the identifier text itself. Both
    /// DestinationView and Destinations, and WebCamDetails and WebCamDetailsPage, exist as separate
    /// keys and must not be merged.
    /// </summary>
    public static class PageNames
    {
        /// <summary>
        /// Because these are const, each string is copied at compile time into every assembly that
        /// reads it; after changing or renaming a constant, every such assembly must be rebuilt, or
        /// it keeps passing the old key. nameof yields only the bare identifier, so
        /// nameof(AccessibilitySettings) gives "AccessibilitySettings" with no class or namespace
        /// prefix.
        /// </summary>
        public const string AccessibilitySettings = nameof(AccessibilitySettings);
        public const string AddressSelectionPage = nameof(AddressSelectionPage);
        public const string RouteConfiguratioPage = nameof(RouteConfiguratioPage);
        /// <summary>
        /// The list is only roughly alphabetical (RouteConfiguratioPage sits above AllProductsPage,
        /// and Home comes after LogView), so search the whole class before adding a key. A
        /// duplicate field name fails to compile, but a near-duplicate spelling is accepted without
        /// complaint.
        /// </summary>
        public const string AllProductsPage = nameof(AllProductsPage);
        public const string AllRoutesPage = nameof(AllRoutesPage);
        public const string CarPoolingInformationPage = nameof(CarPoolingInformationPage);
        public const string ChargingStationMainPage = nameof(ChargingStationMainPage);
        public const string ChargingStationDetailsPage = nameof(ChargingStationDetailsPage);
        public const string ConstructionSiteDetailsPage = nameof(ConstructionSiteDetailsPage);
        public const string CustomerAccountSettings = nameof(CustomerAccountSettings);
        public const string DataProtectionSettingsPage = nameof(DataProtectionSettingsPage);
        public const string DestinationDetails = nameof(DestinationDetails);
        public const string DestinationIconSelection = nameof(DestinationIconSelection);
        public const string Destinations = nameof(Destinations);
        public const string DestinationView = nameof(DestinationView);
        public const string DevelopmentMain = nameof(DevelopmentMain);
        public const string FlyoutMenu = nameof(FlyoutMenu);
        public const string GeneralSettings = nameof(GeneralSettings);
        public const string GoMaut = nameof(GoMaut);
        public const string HighwayRulesPage = nameof(HighwayRulesPage);
        public const string HomepageSettings = nameof(HomepageSettings);
        public const string ImportantPhoneNumbersPage = nameof(ImportantPhoneNumbersPage);
        public const string Location = nameof(Location);
        public const string LogReader = nameof(LogReader);
        public const string LogView = nameof(LogView);
        /// <summary>
        /// Keys follow no common suffix: some end in Page, some in View, and some, like Home or
        /// Map, in neither, so a key cannot be formed by appending Page to a short name. Map and
        /// MapCloseBy are distinct keys despite their shared start.
        /// </summary>
        public const string Home = nameof(Home);
        public const string Map = nameof(Map);
        public const string MapCloseBy = nameof(MapCloseBy);
        public const string MapPinZoomEditPage = nameof(MapPinZoomEditPage);
        public const string MapPoc = nameof(MapPoc);
        public const string Mautkalkulator = nameof(Mautkalkulator);
        public const string Menu = nameof(Menu);
        public const string News = nameof(News);
        public const string NewsCarouselView = nameof(NewsCarouselView);
        public const string Onboarding = nameof(Onboarding);
        public const string ParkAndDriveDetailsPage = nameof(ParkAndDriveDetailsPage);
        public const string ParkAndDrivePage = nameof(ParkAndDrivePage);
        public const string PerformanceMetricsReaderView = nameof(PerformanceMetricsReaderView);
        public const string RestAreaDetailsPage = nameof(RestAreaDetailsPage);
        public const string RestAreasStart = nameof(RestAreasStart);
        /// <summary>
        /// These two spell Configuration in full, while RouteConfiguratioPage drops the final n, so
        /// a text search for either spelling finds only part of the route configuration keys.
        /// </summary>
        public const string RouteConfigurationDestinationSelection = nameof(RouteConfigurationDestinationSelection);
        public const string RouteConfigurationJunctionSelection = nameof(RouteConfigurationJunctionSelection);
        public const string RouteInformationDetails = nameof(RouteInformationDetails);
        public const string RouteInformationView = nameof(RouteInformationView);
        public const string RouteNotificationConfigurationPage = nameof(RouteNotificationConfigurationPage);
        public const string RouteNotificationsDetailsPage = nameof(RouteNotificationsDetailsPage);
        public const string RouteNotificationSettings = nameof(RouteNotificationSettings);
        public const string RoutePlannerPage = nameof(RoutePlannerPage);
        public const string RulesAndTollsMainPage = nameof(RulesAndTollsMainPage);
        public const string SalesLocationDetailsPage = nameof(SalesLocationDetailsPage);
        public const string SalesLocationsStartPage = nameof(SalesLocationsStartPage);
        public const string Shop = nameof(Shop);
        public const string SoldProductsView = nameof(SoldProductsView);
        public const string StreetTrafficItemsPage = nameof(StreetTrafficItemsPage);
        public const string StreetConstructionSiteItemsPage = nameof(StreetConstructionSiteItemsPage);
        public const string StreetParkAndDriveItemsPage = nameof(StreetParkAndDriveItemsPage);
        public const string StreetRestAreaItemsPage = nameof(StreetRestAreaItemsPage);
        public const string StreetWebcamItemsPage = nameof(StreetWebcamItemsPage);
        public const string TabbedMainPage = nameof(TabbedMainPage);
        public const string TrafficDetailsPage = nameof(TrafficDetailsPage);
        public const string TrafficMessages = nameof(TrafficMessages);
        public const string TrafficTabViewPage = nameof(TrafficTabViewPage);
        public const string VignetteAndTollDetailsPage = nameof(VignetteAndTollDetailsPage);
        public const string WebCamCarouselView = nameof(WebCamCarouselView);
        public const string WebCamDetails = nameof(WebCamDetails);
        public const string WebCamDetailsPage = nameof(WebCamDetailsPage);
        public const string WebCamStart = nameof(WebCamStart);
    }
}
