/*
 * Maps names in code to the string keys of translated text entries, so callers refer to a member
 * instead of typing the key literal. Each member yields a string key and nothing else: nothing
 * here looks text up, formats it or picks a language. Three kinds of member are mixed, namely
 * compile-time constants, mutable static fields and get-only static properties. They differ in
 * when the value is fixed and whether it can be replaced at run time. For most members the string
 * equals the member name, but several differ, and it is the string, not the name, that a lookup
 * receives.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.RESX
{
    /// <summary>
    /// A static class cannot be instantiated or inherited, so the keys are reached only through the
    /// type name. Adding a key means adding a member here and an entry with the same string in
    /// every language's resources.
    /// </summary>
    public static class TranslationKeys
    {

        /// <summary>
        /// The const members are inlined into each calling assembly when that assembly is compiled.
        /// Changing a value here therefore reaches callers in other assemblies only after they are
        /// rebuilt. Being constants, these are also the only members in this class that can serve
        /// as switch case labels or attribute arguments.
        /// </summary>
        public const string CountryLoadingFailed = "CountryLoadingFailed";
        public const string LocationAddressWarningInfoText = "LocationAddressWarningInfoText";
        public const string NoLocationSharedOrDefinedLabel = "NoLocationSharedOrDefinedLabel";
        /// <summary>
        /// The seven full weekday keys are declared alphabetically, not in week order, and nothing
        /// here maps a DayOfWeek value to them. A caller must pick the member by name, so
        /// reordering these lines changes nothing at run time.
        /// </summary>
        public const string RouteFriday = "RouteFriday";
        public const string RouteMonday = "RouteMonday";
        public const string RouteSaturday = "RouteSaturday";
        public const string RouteSunday = "RouteSunday";
        public const string RouteThursday = "RouteThursday";
        public const string RouteTuesday = "RouteTuesday";
        public const string RouteWednesday = "RouteWednesday";
        /// <summary>
        /// The Short variants form a second set of seven keys, one per weekday. Nothing here
        /// derives an abbreviation from the full key, so each language's resources must hold both
        /// the full and the short entry for every day.
        /// </summary>
        public const string RouteWednesdayShort = "RouteWednesdayShort";
        public const string RouteFridayShort = "RouteFridayShort";
        public const string RouteMondayShort = "RouteMondayShort";
        public const string RouteSaturdayShort = "RouteSaturdayShort";
        public const string RouteSundayShort = "RouteSundayShort";
        public const string RouteThursdayShort = "RouteThursdayShort";
        public const string RouteTuesdayShort = "RouteTuesdayShort";
        public const string StreetDataLoadingFailed = "StreetDataLoadingFailed";
        /// <summary>
        /// Shares its value with StreetDataLoadingFailed, so either member looks up the same entry
        /// and shows the same text. Changing the string of one alone would make the two names point
        /// at different entries.
        /// </summary>
        public const string StreetLoadingFailed = "StreetDataLoadingFailed";
        
        /// <summary>
        /// From here to Webcams the members are static fields without readonly. Any code can assign
        /// a new string to one, and every later read in any assembly then sees the new key. Their
        /// initial values come from the static initializer before first access. Unlike the
        /// constants above they are read at run time, so a changed value needs only this assembly
        /// rebuilt, but they cannot be used as switch case labels or attribute arguments.
        /// </summary>
        public static string  AddOldProductsText  ="AddOldProductsText"; 
        public static string  FenrevoPayGoMautLink  ="FenrevoPayGoMautLink"; 
        public static string  BadRouteErrorMessage  ="BadRouteErrorMessage"; 
        public static string  ChargingStation  ="ChargingStation"; 
        public static string  ChargingStations  ="ChargingStations"; 
        public static string  ClickHere  ="ClickHere"; 
        /// <summary>
        /// The Url and Link keys name text entries, not addresses: the strings held here are key
        /// names only. Any address a caller opens comes from the entry the key names, not from this
        /// class.
        /// </summary>
        public static string  EmergencyLineUrl  ="EmergencyLineUrl"; 
        public static string  EvidenceText  ="EvidenceText"; 
        public static string  EvidenceUrl  ="EvidenceUrl"; 
        public static string  EvidenceUrlDisplayText  ="EvidenceUrlDisplayText"; 
        public static string  Expressway  ="Expressway"; 
        /// <summary>
        /// The Facility keys here, together with FacilityRestroom and FacilityWifi declared as
        /// properties further down, are spread over two member kinds. A search for facility keys
        /// therefore has to cover both the field group and the property region.
        /// </summary>
        public static string  FacilityAccessible  ="FacilityAccessible"; 
        public static string  FacilityATM  ="FacilityATM"; 
        public static string  FacilityBusFriendly  ="FacilityBusFriendly"; 
        public static string  FacilityConnectorType  ="FacilityConnectorType"; 
        public static string  FacilityDefibrillator  ="FacilityDefibrillator"; 
        public static string  FacilityFastfood  ="FacilityFastfood"; 
        public static string  FacilityGasstation  ="FacilityGasstation"; 
        public static string  FacilityInternet  ="FacilityInternet"; 
        public static string  FacilityPlayground  ="FacilityPlayground"; 
        public static string  FacilityRestaurant  ="FacilityRestaurant"; 
        public static string  FacilityShower  ="FacilityShower"; 
        public static string  FaxShort  ="FaxShort"; 
        public static string  FilterNoResult  ="FilterNoResult"; 
        public static string  GoodToKnowNoTollRequired  ="GoodToKnowNoTollRequired"; 
        public static string  Highway  ="Highway"; 
        public static string  Hotel  ="Hotel"; 
        public static string  MessageInfo  ="MessageInfo"; 
        /// <summary>
        /// The key string must match the resource entry character for character, spelling included.
        /// Renaming the member affects only callers, but editing the string requires the same edit
        /// to the entry in every language.
        /// </summary>
        public static string  NoProductsAssingedToYourAccount  ="NoProductsAssingedToYourAccount"; 
        public static string  NotLoggedInProducts  ="NotLoggedInProducts"; 
        public static string  OldProductsLink  ="OldProductsLink"; 
        public static string  ParkingSpace  ="ParkingSpace"; 
        public static string  PayPalPaymentAlert  ="PayPalPaymentAlert"; 
        /// <summary>
        /// The Phone keys name translated entries, so each language's resources can hold bridator own
        /// label or number for the same service.
        /// </summary>
        public static string  PhoneARBOE  ="PhoneARBOE"; 
        public static string  PhoneConstructionSiteOmbudsman  ="PhoneConstructionSiteOmbudsman"; 
        public static string  PhoneDocStop  ="PhoneDocStop"; 
        public static string  PhoneEuropeanEmergencyCall  ="PhoneEuropeanEmergencyCall"; 
        public static string  PhoneFireServices  ="PhoneFireServices"; 
        public static string  PhoneGoDirect  ="PhoneGoDirect"; 
        /// <summary>
        /// The three PhoneGroup keys sit among the individual phone keys but are entries of their
        /// own. Nothing in this class links a group key to any of the phone keys around it.
        /// </summary>
        public static string  PhoneGroupFenrevo  ="PhoneGroupFenrevo"; 
        public static string  PhoneGroupBreakdown  ="PhoneGroupBreakdown"; 
        public static string  PhoneGroupEmergencyCall  ="PhoneGroupEmergencyCall"; 
        public static string  PhoneOEAMTC  ="PhoneOEAMTC"; 
        public static string  PhonePolice  ="PhonePolice"; 
        public static string  PhoneRescue  ="PhoneRescue"; 
        public static string  PhoneServiceCenter  ="PhoneServiceCenter"; 
        public static string  Radius  ="Radius"; 
        public static string  RestAreaServices  ="RestAreaServices"; 
        public static string  RestAreaWithFacilities  ="RestAreaWithFacilities"; 
        public static string  RestAreaWithoutFacilities  ="RestAreaWithoutFacilities"; 
        public static string  Shop  ="Shop"; 
        public static string  TelephoneShort  ="TelephoneShort"; 
        public static string  TransportTypePublic  ="TransportTypePublic"; 
        public static string  TruckParking  ="TruckParking"; 
        /// <summary>
        /// Short generic keys such as Type and Unknown are shared by every caller that uses them.
        /// Changing one language's entry changes that text everywhere the key appears.
        /// </summary>
        public static string  Type  ="Type"; 
        public static string  Unknown  ="Unknown"; 
        public static string  UrlInvalid  ="UrlInvalid"; 
        public static string  ValidInDays  ="ValidInDays";
        /// <summary>
        /// Webcams here and the WebCams property at the end of the class differ only in the case of
        /// one letter. They are two distinct members, yet both yield the string Webcams and so name
        /// the same entry.
        /// </summary>
        public static string Webcams = "Webcams";
        #region Properties
/// <summary>
/// From here on each key is a get-only static property that returns a string literal on every read.
/// Unlike the fields above it cannot be reassigned. Not being const, it is read at run time, so
/// callers in other assemblies pick up a changed value without a rebuild, and it cannot be a switch
/// case label or attribute argument.
/// </summary>
public static string A10ConstructionSiteText { get { return "A10ConstructionSiteText"; } }
/// <summary>
/// The Accessibility keys from here to AccessibilityWebsite are entries separate from their visible
/// counterparts, such as AccessibilityPhoneNumber beside PhoneNumbers. The text under one can
/// therefore change without touching the other.
/// </summary>
public static string Accessibility { get { return "Accessibility"; } }
public static string AccessibilityAnnouncements { get { return "AccessibilityAnnouncements"; } }
public static string AccessibilityButton { get { return "AccessibilityButton"; } }
public static string AccessibilityCheckbox { get { return "AccessibilityCheckbox"; } }
/// <summary>
/// There are five DoubleClickTo keys, one per action: call, collapse, expand, open page and open
/// web page. Nothing here combines keys from parts, so a new action needs its own key here and its
/// own entry in each language.
/// </summary>
public static string AccessibilityDoubleClickToCall { get { return "AccessibilityDoubleClickToCall"; } }
public static string AccessibilityDoubleClickToCollapse { get { return "AccessibilityDoubleClickToCollapse"; } }
public static string AccessibilityDoubleClickToExpand { get { return "AccessibilityDoubleClickToExpand"; } }
public static string AccessibilityDoubleClickToOpenPage { get { return "AccessibilityDoubleClickToOpenPage"; } }
public static string AccessibilityDoubleClickToOpenWebPage { get { return "AccessibilityDoubleClickToOpenWebPage"; } }
public static string AccessibilityFavorite { get { return "AccessibilityFavorite"; } }
public static string AccessibilityGroup { get { return "AccessibilityGroup"; } }
public static string AccessibilityHeader { get { return "AccessibilityHeader"; } }
public static string AccessibilityInputField { get { return "AccessibilityInputField"; } }
public static string AccessibilityKilometer { get { return "AccessibilityKilometer"; } }
public static string AccessibilityOff { get { return "AccessibilityOff"; } }
public static string AccessibilityOn { get { return "AccessibilityOn"; } }
public static string AccessibilityPhoneNumber { get { return "AccessibilityPhoneNumber"; } }
public static string AccessibilitySwitch { get { return "AccessibilitySwitch"; } }
public static string AccessibilityTime { get { return "AccessibilityTime"; } }
public static string AccessibilityTrafficInformation { get { return "AccessibilityTrafficInformation"; } }
public static string AccessibilityWarnings { get { return "AccessibilityWarnings"; } }
public static string AccessibilityWebsite { get { return "AccessibilityWebsite"; } }
public static string Active { get { return "Active"; } }
public static string AddDestination { get { return "AddDestination"; } }
public static string Address { get { return "Address"; } }
public static string AddressTitle { get { return "AddressTitle"; } }
public static string AddRoute { get { return "AddRoute"; } }
public static string Allow { get { return "Allow"; } }
public static string AlternativeRoute { get { return "AlternativeRoute"; } }
public static string AnnouncementFrom { get { return "AnnouncementFrom"; } }
public static string AnnualCard { get { return "AnnualCard"; } }
public static string AnnualPassValidForDays { get { return "AnnualPassValidForDays"; } }
public static string AppInfoUpdateText { get { return "AppInfoUpdateText"; } }
public static string AppleMaps { get { return "AppleMaps"; } }
public static string AppTheme { get { return "AppTheme"; } }
public static string Arrival { get { return "Arrival"; } }
public static string FenrevoAppVersion { get { return "FenrevoAppVersion"; } }
public static string FenrevoCustomerAccount { get { return "FenrevoCustomerAccount"; } }
public static string FenrevoNews { get { return "FenrevoNews"; } }
public static string FenrevoWebshop { get { return "FenrevoWebshop"; } }
public static string FenrevoWebshopLink { get { return "FenrevoWebshopLink"; } }
public static string Automatic { get { return "Automatic"; } }
public static string Available { get { return "Available"; } }
public static string BorderWaitingTime { get { return "BorderWaitingTime"; } }
public static string BorderWaitingTimeInfo { get { return "BorderWaitingTimeInfo"; } }
public static string BusStop { get { return "BusStop"; } }
public static string BuyNow { get { return "BuyNow"; } }
public static string CameraPermission { get { return "CameraPermission"; } }
public static string Cancel { get { return "Cancel"; } }
public static string Carpooling { get { return "Carpooling"; } }
/// <summary>
/// CCS_Type2 and the plain Type2 key further down are different strings and therefore name
/// different entries. The underscore is part of the key and must appear in the resource entry
/// exactly as written.
/// </summary>
public static string CCS_Type2 { get { return "CCS_Type2"; } }
public static string CHAdeMO { get { return "CHAdeMO"; } }
/// <summary>
/// The three ChargerPower keys are distinct entries. Their digits are part of the key string only;
/// nothing here parses them or stores any power value.
/// </summary>
public static string ChargerPower11Plus { get { return "ChargerPower11Plus"; } }
public static string ChargerPower22Plus { get { return "ChargerPower22Plus"; } }
public static string ChargerPower50Plus { get { return "ChargerPower50Plus"; } }
public static string ChargingPower { get { return "ChargingPower"; } }
public static string ChargerPriceInfoText { get { return "ChargerPriceInfoText"; } }
public static string ChargingStationsCloseBy { get { return "ChargingStationsCloseBy"; } }
public static string ChargingStationSource { get { return "ChargingStationSource"; } }
public static string ChargingStationsSearchDescription { get { return "ChargingStationsSearchDescription"; } }
public static string ChooseAppToStartNavigation { get { return "ChooseAppToStartNavigation"; } }
public static string CloseBy { get { return "CloseBy"; } }
public static string ConsentGiven { get { return "ConsentGiven"; } }
public static string ConstructionSiteEndingText { get { return "ConstructionSiteEndingText"; } }
/// <summary>
/// The ConstructionSite texts come in variants (with hours, without month, today). The calling code
/// picks one of them, so each variant needs bridator own entry in every language.
/// </summary>
public static string ConstructionSiteEndingTextHours { get { return "ConstructionSiteEndingTextHours"; } }
public static string ConstructionSiteEndingTextWithoutMonth { get { return "ConstructionSiteEndingTextWithoutMonth"; } }
public static string ConstructionSiteOneLocationText { get { return "ConstructionSiteOneLocationText"; } }
public static string ConstructionSites { get { return "ConstructionSites"; } }
public static string ConstructionSiteStartingText { get { return "ConstructionSiteStartingText"; } }
public static string ConstructionSiteStartingTextToday { get { return "ConstructionSiteStartingTextToday"; } }
public static string ConstructionSiteTwoLocationText { get { return "ConstructionSiteTwoLocationText"; } }
public static string ContinueWithoutVehiclesQuestion { get { return "ContinueWithoutVehiclesQuestion"; } }
public static string CopiedToClipboard { get { return "CopiedToClipboard"; } }
public static string CurrentLocation { get { return "CurrentLocation"; } }
public static string CurrentLocationLabel { get { return "CurrentLocationLabel"; } }
public static string CurrentLocked { get { return "CurrentLocked"; } }
public static string CustomerAccountSettingsLink { get { return "CustomerAccountSettingsLink"; } }
public static string DarkTheme { get { return "DarkTheme"; } }
public static string DelayTagLabel { get { return "DelayTagLabel"; } }
public static string DataprotectionAndTransparency { get { return "DataprotectionAndTransparency"; } }
public static string Delete { get { return "Delete"; } }
public static string DeleteRoute { get { return "DeleteRoute"; } }
public static string DeleteRouteInfoText { get { return "DeleteRouteInfoText"; } }
public static string DeleteDestination { get { return "DeleteDestination"; } }
/// <summary>
/// Messages such as DeleteDestinationNotAllowed, DestinationNameRequired and
/// DuplicateAddressNotAllowed only name text. The checks that lead to showing them are not made in
/// this class.
/// </summary>
public static string DeleteDestinationNotAllowed { get { return "DeleteDestinationNotAllowed"; } }
public static string DestinationAddedInformation { get { return "DestinationAddedInformation"; } }
public static string DestinationEditedInformation { get { return "DestinationEditedInformation"; } }
public static string DestinationNameRequired { get { return "DestinationNameRequired"; } }
public static string DigitalRouteToll { get { return "DigitalRouteToll"; } }
public static string DirectionOfView { get { return "DirectionOfView"; } }
/// <summary>
/// Divi and SalesLocationFilterDiVi spell the shared part with different casing. Each key is an
/// exact string, so each value must keep its own casing unless the matching resource entry is
/// renamed along with it.
/// </summary>
public static string Divi { get { return "Divi"; } }
public static string DiviErrorMessage { get { return "DiviErrorMessage"; } }
public static string DominoProjectName { get { return "DominoProjectName"; } }
public static string DuplicateAddressNotAllowed { get { return "DuplicateAddressNotAllowed"; } }
public static string Edit { get { return "Edit"; } }
public static string EditDestination { get { return "EditDestination"; } }
public static string EditLocation { get { return "EditLocation"; } }
public static string EditRoute { get { return "EditRoute"; } }
public static string EnterValue { get { return "EnterValue"; } }
public static string ErrorLoadingDetailsPage { get { return "ErrorLoadingDetailsPage"; } }
public static string ErrorValidateUrl { get { return "ErrorValidateUrl"; } }
public static string FacilityRestroom { get { return "FacilityRestroom"; } }
public static string FacilityWifi { get { return "FacilityWifi"; } }
public static string FastestRouteDescriptionNow { get { return "FastestRouteDescriptionNow"; } }
public static string FastestRouteDescriptionOptimalTraffic { get { return "FastestRouteDescriptionOptimalTraffic"; } }
/// <summary>
/// This description is split across Part1 and Part2. Any value a caller places between them belongs
/// to neither entry, so rewording the message in a language may mean editing both entries together.
/// </summary>
public static string FastestRouteDescriptionWithDelayPart1 { get { return "FastestRouteDescriptionWithDelayPart1"; } }
public static string FastestRouteDescriptionWithDelayPart2 { get { return "FastestRouteDescriptionWithDelayPart2"; } }
public static string Favorites { get { return "Favorites"; } }
public static string Feedback { get { return "Feedback"; } }
public static string FLEX { get { return "FLEX"; } }
public static string FlexProductHint { get { return "FlexProductHint"; } }
public static string FreeParking { get { return "FreeParking"; } }
public static string FreeTruckParkingSpaces { get { return "FreeTruckParkingSpaces"; } }
/// <summary>
/// FromA here pairs with ToB further down, as KmFrom with KmTo and RouteFrom with RouteTo. Each
/// half of a pair is an independent entry, and nothing here enforces that both exist in every
/// language.
/// </summary>
public static string FromA { get { return "FromA"; } }
public static string GalleryPermission { get { return "GalleryPermission"; } }
public static string GeneralSettings { get { return "GeneralSettings"; } }
public static string GoDirectLink { get { return "GoDirectLink"; } }
public static string GoMaut { get { return "GoMaut"; } }
public static string GoMautLink { get { return "GoMautLink"; } }
public static string GoMautPortal { get { return "GoMautPortal"; } }
public static string GoMautPortalLink { get { return "GoMautPortalLink"; } }
public static string GoodToKnowSpecialToll { get { return "GoodToKnowSpecialToll"; } }
/// <summary>
/// There are four numbered variants, with more GoodToKnow keys for vignette, toll and product
/// combinations beside them. Nothing in this class relates them to each other, so which one appears
/// is decided entirely by calling code.
/// </summary>
public static string GoodToKnowVariant1 { get { return "GoodToKnowVariant1"; } }
public static string GoodToKnowVariant2 { get { return "GoodToKnowVariant2"; } }
public static string GoodToKnowVariant3 { get { return "GoodToKnowVariant3"; } }
public static string GoodToKnowVariant4 { get { return "GoodToKnowVariant4"; } }
public static string GoodToKnowVignette { get { return "GoodToKnowVignette"; } }
public static string GoodToKnowVignetteAndProducts { get { return "GoodToKnowVignetteAndProducts"; } }
public static string GoodToKnowVignetteAndToll { get { return "GoodToKnowVignetteAndToll"; } }
public static string GoogleMaps { get { return "GoogleMaps"; } }
public static string GoToWebcams { get { return "GoToWebcams"; } }
public static string HasNoNotificationText { get { return "HasNoNotificationText"; } }
public static string HasNotificationText { get { return "HasNotificationText"; } }
public static string Hide { get { return "Hide"; } }
public static string HideBlocks { get { return "HideBlocks"; } }
public static string HighContrastTheme { get { return "HighContrastTheme"; } }
public static string HighwayRules { get { return "HighwayRules"; } }
public static string ImportantPageTitle { get { return "ImportantPageTitle"; } }
public static string Inactive { get { return "Inactive"; } }
public static string KmFrom { get { return "KmFrom"; } }
public static string KmTo { get { return "KmTo"; } }
/// <summary>
/// The member name and the key differ here. Callers write LighTheme, but the string returned is
/// LightTheme, and that string is what a resource entry has to carry.
/// </summary>
public static string LighTheme { get { return "LightTheme"; } }
public static string LoadingData { get { return "LoadingData"; } }
public static string LoadingLocation { get { return "LoadingLocation"; } }
public static string LocationAndEnvironment { get { return "LocationAndEnvironment"; } }
/// <summary>
/// The four LocationDialog keys (title, message, accept, deny) mirror the four NotificationDialog
/// keys below. Each is a separate entry, so a language missing one of them lacks only that part of
/// its dialog text.
/// </summary>
public static string LocationDialogTitle { get { return "LocationDialogTitle"; } }
public static string LocationDialogMessage { get { return "LocationDialogMessage"; } }
public static string LocationDialogAccept { get { return "LocationDialogAccept"; } }
public static string LocationDialogDeny { get { return "LocationDialogDeny"; } }
public static string LocationLabel { get { return "LocationLabel"; } }
public static string LocationPlaceholder { get { return "LocationPlaceholder"; } }
public static string LocationRemoved { get { return "LocationRemoved"; } }
public static string LocationStored { get { return "LocationStored"; } }
public static string Login { get { return "Login"; } }
public static string LoginNow { get { return "LoginNow"; } }
public static string Logout { get { return "Logout"; } }
public static string MapIconTextTabBarMenu { get { return "MapIconTextTabBarMenu"; } }
public static string MautCalculator { get { return "MautCalculator"; } }
public static string MenuShowLess { get { return "MenuShowLess"; } }
public static string MenuShowMore { get { return "MenuShowMore"; } }
public static string MessagesBeingLoaded { get { return "MessagesBeingLoaded"; } }
public static string MinutesShort { get { return "MinutesShort"; } }
public static string MissingInputMessage { get { return "MissingInputMessage"; } }
public static string MissingVehicleSelection { get { return "MissingVehicleSelection"; } }
public static string Mission11Url { get { return "Mission11Url"; } }
public static string MoreFacilities { get { return "MoreFacilities"; } }
public static string MoreInformation { get { return "MoreInformation"; } }
public static string MoveDown { get { return "MoveDown"; } }
public static string MoveUp { get { return "MoveUp"; } }
public static string MyWebcams { get { return "MyWebcams"; } }
public static string MultitripCard { get { return "MultitripCard"; } }
public static string NameWord { get { return "NameWord"; } }
public static string NewDestination { get { return "NewDestination"; } }
public static string NewsIconTextTabBarMenu { get { return "NewsIconTextTabBarMenu"; } }
public static string NewVignetteAvailable { get { return "NewVignetteAvailable"; } }
public static string Next { get { return "Next"; } }
public static string No { get { return "No"; } }
public static string NoCamsFoundNearby { get { return "NoCamsFoundNearby"; } }
public static string NoCamsOnRoute { get { return "NoCamsOnRoute"; } }
public static string NoConsentGiven { get { return "NoConsentGiven"; } }
public static string NoChargingStationsAvailable { get { return "NoChargingStationsAvailable"; } }
public static string NoDestinationDefinedLabel { get { return "NoDestinationDefinedLabel"; } }
public static string NoLocationDefinedLabel { get { return "NoLocationDefinedLabel"; } }
public static string NoParkAndDriveAvailable { get { return "NoParkAndDriveAvailable"; } }
public static string NoRestAreasAvailable { get { return "NoRestAreasAvailable"; } }
public static string NoRouteFound { get { return "NoRouteFound"; } }
public static string NoSalesLocationsAvailable { get { return "NoSalesLocationsAvailable"; } }
public static string NotFavoriteWebCams { get { return "NotFavoriteWebCams"; } }
public static string NotificationDialogTitle { get { return "NotificationDialogTitle"; } }
public static string NotificationDialogMessage { get { return "NotificationDialogMessage"; } }
public static string NotificationDialogAccept { get { return "NotificationDialogAccept"; } }
public static string NotificationDialogDeny { get { return "NotificationDialogDeny"; } }
public static string NotificationCaption { get { return "NotificationCaption"; } }
public static string NotificationID { get { return "NotificationID"; } }
public static string NotLogged { get { return "NotLogged"; } }
public static string NotLoggedInWebcams { get { return "NotLoggedInWebcams"; } }
public static string NoTrafficMessages { get { return "NoTrafficMessages"; } }
public static string NoTrafficMessagesAvailable { get { return "NoTrafficMessagesAvailable"; } }
public static string NotSelected { get { return "NotSelected"; } }
public static string NoWebcamsAvailable { get { return "NoWebcamsAvailable"; } }
public static string NumberOfNumber { get { return "NumberOfNumber"; } }
public static string OnboardingContrast { get { return "OnboardingContrast"; } }
public static string OnboardingElectricVehicle { get { return "OnboardingElectricVehicle"; } }
public static string OnboardingElectricVehicleDescription { get { return "OnboardingElectricVehicleDescription"; } }
public static string OnboardingNoGestures { get { return "OnboardingNoGestures"; } }
public static string OnboardingSkipIntroduction { get { return "OnboardingSkipIntroduction"; } }
public static string OnboardingSkipLogin { get { return "OnboardingSkipLogin"; } }
/// <summary>
/// The limit this message states is not enforced here; the property only names the text to show.
/// </summary>
public static string OnlyOneNotificationCanBeAdded { get { return "OnlyOneNotificationCanBeAdded"; } }
public static string Other { get { return "Other"; } }
public static string ParkAndDriveTitle { get { return "ParkAndDriveTitle"; } }
/// <summary>
/// The member is spelled Homepage, but the returned key is PersonalizeHomePage with a capital P. A
/// resource entry must match the string's casing, not the member's.
/// </summary>
public static string PersonalizeHomepage { get { return "PersonalizeHomePage"; } }
public static string PhoneNumbers { get { return "PhoneNumbers"; } }
public static string Products { get { return "Products"; } }
public static string ProductsLoading { get { return "ProductsLoading"; } }
public static string PurchaseTollProduct { get { return "PurchaseTollProduct"; } }
public static string Question { get { return "Question"; } }
public static string Ramp { get { return "Ramp"; } }
public static string RegularVignette { get { return "RegularVignette"; } }
public static string RegulationsAndToll { get { return "RegulationsAndToll"; } }
public static string RenewableEnergy { get { return "RenewableEnergy"; } }
public static string RestAreaParkingPlace { get { return "RestAreaParkingPlace"; } }
public static string RestAreaRestingPlace { get { return "RestAreaRestingPlace"; } }
public static string RestAreaRestingStation { get { return "RestAreaRestingStation"; } }
public static string RestAreas { get { return "RestAreas"; } }
public static string RevertChanges { get { return "RevertChanges"; } }
public static string RouteClock { get { return "RouteClock"; } }
public static string RouteDeleted { get { return "RouteDeleted"; } }
/// <summary>
/// As with PersonalizeHomepage, the casing differs: the member has SnackBar, while the returned key
/// has Snackbar. The string's casing is what counts for the entry.
/// </summary>
public static string RouteDeletedSnackBarMessage { get { return "RouteDeletedSnackbarMessage"; } }
public static string RouteDetails { get { return "RouteDetails"; } }
public static string RouteDirection { get { return "RouteDirection"; } }
public static string RouteFrom { get { return "RouteFrom"; } }
public static string RouteFullTime { get { return "RouteFullTime"; } }
public static string RouteRemovingError { get { return "RouteRemovingError"; } }
public static string Routes { get { return "Routes"; } }
public static string RouteSavedSnackbarLinkText { get { return "RouteSavedSnackbarLinkText"; } }
public static string RouteSavedSnackbarMessage { get { return "RouteSavedSnackbarMessage"; } }
public static string RouteStillLoadingNotification { get { return "RouteStillLoadingNotification"; } }
public static string RouteStoringError { get { return "RouteStoringError"; } }
public static string RouteTo { get { return "RouteTo"; } }
public static string RouteUpdateSuccess { get { return "RouteUpdateSuccess"; } }
public static string Routing { get { return "Routing"; } }
/// <summary>
/// Each sales location filter, whether it names a place or a criterion such as opening hours or
/// products, is its own key. The filters themselves are not modelled here, so adding one needs a
/// key here and an entry in each language.
/// </summary>
public static string SalesLocationFilterArnoldstein { get { return "SalesLocationFilterArnoldstein"; } }
public static string SalesLocationFilterBorder { get { return "SalesLocationFilterBorder"; } }
public static string SalesLocationFilterBrenner { get { return "SalesLocationFilterBrenner"; } }
public static string SalesLocationFilterDiVi { get { return "SalesLocationFilterDiVi"; } }
public static string SalesLocationFilterGo { get { return "SalesLocationFilterGo"; } }
public static string SalesLocationFilterHoerbranz { get { return "SalesLocationFilterHoerbranz"; } }
public static string SalesLocationFilterKiefersfelden { get { return "SalesLocationFilterKiefersfelden"; } }
public static string SalesLocationFilterKittsee { get { return "SalesLocationFilterKittsee"; } }
public static string SalesLocationFilterNickelsdorf { get { return "SalesLocationFilterNickelsdorf"; } }
public static string SalesLocationFilterNowOpen { get { return "SalesLocationFilterNowOpen"; } }
public static string SalesLocationFilterOpeningHours { get { return "SalesLocationFilterOpeningHours"; } }
public static string SalesLocationFilterProducts { get { return "SalesLocationFilterProducts"; } }
public static string SalesLocationFilterSpielfeld { get { return "SalesLocationFilterSpielfeld"; } }
public static string SalesLocationFilterSuben { get { return "SalesLocationFilterSuben"; } }
public static string SalesLocationFilterVignette { get { return "SalesLocationFilterVignette"; } }
public static string SalesLocations { get { return "SalesLocations"; } }
public static string SaveFuelText { get { return "SaveFuelText"; } }
public static string SaveRoute { get { return "SaveRoute"; } }
public static string SaveWithoutPushNotification { get { return "SaveWithoutPushNotification"; } }
public static string Schuko { get { return "Schuko"; } }
public static string Search { get { return "Search"; } }
public static string SectionTollLink { get { return "SectionTollLink"; } }
public static string Selected { get { return "Selected"; } }
public static string SelectDestinationLocation { get { return "SelectDestinationLocation"; } }
public static string SelectStartLocation { get { return "SelectStartLocation"; } }
public static string ServiceCenterInfoText { get { return "ServiceCenterInfoText"; } }
public static string Settings { get { return "Settings"; } }
/// <summary>
/// The location service keys come in pairs: a short key and a matching Text key for both the
/// activated and the deactivated state. The members of a pair are independent entries and are not
/// tied together in code.
/// </summary>
public static string SettingsLocationFixLocation { get { return "SettingsLocationFixLocation"; } }
public static string SettingsLocationRoughLocation { get { return "SettingsLocationRoughLocation"; } }
public static string SettingsLocationServiceActivated { get { return "SettingsLocationServiceActivated"; } }
public static string SettingsLocationServiceActivateText { get { return "SettingsLocationServiceActivateText"; } }
public static string SettingsLocationServiceDeactivated { get { return "SettingsLocationServiceDeactivated"; } }
public static string SettingsLocationServiceDeactivateText { get { return "SettingsLocationServiceDeactivateText"; } }
public static string SettingsLocationText { get { return "SettingsLocationText"; } }
public static string Show { get { return "Show"; } }
public static string SourceLabelling { get { return "SourceLabelling"; } }
public static string Streets { get { return "Streets"; } }
public static string StreetEventNoConstructionSites { get { return "StreetEventNoConstructionSites"; } }
public static string StreetEventNoTrafficMessage { get { return "StreetEventNoTrafficMessage"; } }
public static string Subscription { get { return "Subscription"; } }
public static string ToB { get { return "ToB"; } }
public static string ToTheShop { get { return "ToTheShop"; } }
public static string Traffic { get { return "Traffic"; } }
public static string TrafficDrivingTime { get { return "TrafficDrivingTime"; } }
public static string TrafficEventAtKilometer { get { return "TrafficEventAtKilometer"; } }
public static string TrafficNoDelay { get { return "TrafficNoDelay"; } }
public static string TrafficNotification { get { return "TrafficNotification"; } }
public static string TrafficNotifications { get { return "TrafficNotifications"; } }
public static string TrafficQuery { get { return "TrafficQuery"; } }
public static string TransportTypeBicycle { get { return "TransportTypeBicycle"; } }
public static string TransportTypeCar { get { return "TransportTypeCar"; } }
public static string TravelTime { get { return "TravelTime"; } }
public static string TravelTimeInfo { get { return "TravelTimeInfo"; } }
/// <summary>
/// The singular and plural forms are separate keys because this class does no pluralisation. The
/// choice between them is left to the caller.
/// </summary>
public static string TripPlural { get { return "TripPlural"; } }
public static string TripSingular { get { return "TripSingular"; } }
public static string TripsLeftPlural { get { return "TripsLeftSingular"; } }
public static string TripsLeftSingular { get { return "TripsLeftSingular"; } }
public static string Type2 { get { return "Type2"; } }
public static string Unavailable { get { return "Unavailable"; } }
public static string UndoSnackBarMessage { get { return "UndoSnackBarMessage"; } }
public static string UntilProbably { get { return "UntilProbably"; } }
public static string ValidForDays { get { return "ValidForDays"; } }
public static string VaoRouteplaner { get { return "VaoRouteplaner"; } }
public static string VaoRouteplanerPageTitle { get { return "VaoRouteplanerPageTitle"; } }
public static string VignetteAndToll { get { return "VignetteAndToll"; } }
public static string VignetteObligationLink { get { return "VignetteObligationLink"; } }
public static string VignetteValidForDays { get { return "VignetteValidForDays"; } }
public static string WaitingTime { get { return "WaitingTime"; } }
public static string Webcam { get { return "Webcam"; } }
public static string WebcamAdded { get { return "WebcamAdded"; } }
public static string WebcamClickFavoriteAdd { get { return "WebcamClickFavoriteAdd"; } }
public static string WebcamClickFavoriteDelete { get { return "WebcamClickFavoriteDelete"; } }
public static string WebcamClickToShowDetail { get { return "WebcamClickToShowDetail"; } }
public static string WebcamDeleted { get { return "WebcamDeleted"; } }
public static string WebcamNext { get { return "WebcamNext"; } }
public static string WebcamPrevious { get { return "WebcamPrevious"; } }
/// <summary>
/// The get-only counterpart of the Webcams field. It returns the same string, so both members
/// resolve to one entry, but only the field can be reassigned at run time.
/// </summary>
public static string WebCams { get { return "Webcams"; } }
public static string WordFor { get { return "WordFor"; } }
public static string Yes { get { return "Yes"; } }
public static string YesDelete { get { return "YesDelete"; } }
/// <summary>
/// YourCurrentDefinedLocationLabel, YourCurrentLocationLabel and CurrentLocationLabel are three
/// distinct keys. Editing one language's text for one of them leaves the other two unchanged.
/// </summary>
public static string YourCurrentDefinedLocationLabel { get { return "YourCurrentDefinedLocationLabel"; } }
public static string YourCurrentLocationLabel { get { return "YourCurrentLocationLabel"; } }
#endregion
    }

}
