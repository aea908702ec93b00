/*
 * Collects the string keys under which pages hand values to each other during navigation; a value
 * arrives only when the sending and the receiving code use the same key string. Each member is a
 * const, so its text is compiled into every caller, and an edit here reaches other assemblies only
 * after they are rebuilt. Declaration order affects no value, because each string comes from its
 * own member name.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Constants
{
    /// <summary>
    /// Keys for parameters passed between pages during navigation. Each value comes from nameof, so
    /// it always equals bridator own identifier. Renaming a constant changes the key string, and a page
    /// that looks up a literal instead of the constant then stops matching.
    /// </summary>
    public static class NavigationParameterNames
    {
        /// <summary>
        /// nameof yields the bare member name, so this key is "AllowLocationSelection" with no
        /// class prefix; a literal that includes the class name would not match it.
        /// </summary>
        public const string AllowLocationSelection = nameof(AllowLocationSelection);
        public const string AllowHighwaySelection = nameof(AllowHighwaySelection);
        /// <summary>
        /// CurrentLocation and the Location key declared further down give different strings,
        /// "CurrentLocation" and "Location", so a value stored under one is not found under the
        /// other.
        /// </summary>
        public const string CurrentLocation = nameof(CurrentLocation);
        public const string DataInitialized = nameof(DataInitialized);
        public const string DestinationModel = nameof(DestinationModel);
        public const string DisableMapNavigationButtons = nameof(DisableMapNavigationButtons);
        public const string EntryDescription = nameof(EntryDescription);
        public const string EntryPlaceholder = nameof(EntryPlaceholder);
        public const string ForceRefresh = nameof(ForceRefresh);
        public const string LogFilePath = nameof(LogFilePath);
        public const string NavigateToTab = nameof(NavigateToTab);
        public const string NavigateWithoutLoadingLatestData = nameof(NavigateWithoutLoadingLatestData);
        public const string OnAddressSelectedCallback = nameof(OnAddressSelectedCallback);
        public const string OrderItems = nameof(OrderItems);
        public const string OriginalRoute = nameof(OriginalRoute);
        public const string OriginPageType = nameof(OriginPageType);
        public const string Location = nameof(Location);
        public const string Pins = nameof(Pins);
        public const string PointOfInterest = nameof(PointOfInterest);
        public const string PointOfInterestNavigatorList = nameof(PointOfInterestNavigatorList);
        public const string PreAppliedFilter = nameof(PreAppliedFilter);
        public const string QueryBuilder = nameof(QueryBuilder);
        public const string RegionCallback = nameof(RegionCallback);
        public const string SavedRouteDetailsMode = nameof(SavedRouteDetailsMode);
        public const string RouteMapDetails = nameof(RouteMapDetails);
        public const string RouteModel = nameof(RouteModel);
        public const string RoutePoint = nameof(RoutePoint);
        public const string SaveButtonAvailable = nameof(SaveButtonAvailable);
        public const string SelectedSuggestion = nameof(SelectedSuggestion);
        public const string ShowTrafficInformationOnMap = nameof(ShowTrafficInformationOnMap);
        /// <summary>
        /// ShowSnackBar, SnackBarMessageParameters and SnackBarSource are three separate keys; a
        /// receiver that needs all three must read each one under its own name.
        /// </summary>
        public const string ShowSnackBar = nameof(ShowSnackBar);
        public const string ShowWebcamsAsList = nameof(ShowWebcamsAsList);
        public const string ShowLastAddresses = nameof(ShowLastAddresses);
        public const string SnackBarMessageParameters = nameof(SnackBarMessageParameters);
        public const string SnackBarSource = nameof(SnackBarSource);
        /// <summary>
        /// StreetListItems and StreetListItemsRoad are separate keys, and each needs bridator own
        /// lookup.
        /// </summary>
        public const string StreetListItems = nameof(StreetListItems);
        public const string StreetListItemsRoad = nameof(StreetListItemsRoad);
        /// <summary>
        /// The key string here is just "Title"; because nameof adds no class prefix, any equal
        /// literal used for a parameter matches it.
        /// </summary>
        public const string Title = nameof(Title);
        public const string TrafficPageNavigationParameter = nameof(TrafficPageNavigationParameter);
        public const string TripModel = nameof(TripModel);
        public const string UpdateOnlyNotifications = nameof(UpdateOnlyNotifications);
        public const string WebCamClickable = nameof(WebCamClickable);
        public const string WebCamDetailsOrigin = nameof(WebCamDetailsOrigin);
        public const string WebCamEmptyText = nameof(WebCamEmptyText);
        public const string WebCamModels = nameof(WebCamModels);
        /// <summary>
        /// The WebCam names share only a text prefix; each of the five is an independent key
        /// string.
        /// </summary>
        public const string WebCamShowCarouselTextIndicator = nameof(WebCamShowCarouselTextIndicator);
    }
}
