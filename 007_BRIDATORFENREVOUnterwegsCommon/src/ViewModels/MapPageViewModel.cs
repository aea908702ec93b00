/*
 * Drives a map screen that runs in one of three modes, chosen from navigation parameters: a single
 * point of interest, a passed route, or the normal map. OnNavigatedTo runs the Init steps in a
 * fixed order and then UpdateMapAsync. After that, every change to MapFilters passes through the
 * OnPropertyChanged override, which reruns UpdateMapAsync and, in normal mode, stores the filters.
 * UpdateMapAsync applies the map layers on the main thread, then starts a background pin load that
 * cancels the previous one and publishes PinsSource and Trips back on the main thread. Pin lists
 * for each category are cached in fields after the first fetch, and while the page is visible an
 * application-initialized event can trigger one extra refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Constants;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.LocationService;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;

namespace BRIDATOR.FENREVO.Unterwegs.Common.ViewModels
{
    [Description("Map page")]
    public class MapPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Embedded SVG that GetPredefinedLocationAsync renders to a 100 by 100 PNG for the marker
        /// of a location taken from settings.
        /// </summary>
        private const string PinIcon = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.PinOrange.svg";
        /// <summary>
        /// Static, so the lock and the flag it guards are shared by every instance of this view
        /// model.
        /// </summary>
        private static readonly object Lock = new object();
        private static bool _isOnAppearing;
        private readonly IBootstrapper _bootstrapper;
        private readonly ILocationService _locationService;
        private readonly IMapManager _mapManager;
        private readonly IPermissions _permissions;
        private readonly IMapDrawingService _mapDrawingService;
        private readonly IRouteManager _routeManager;
        private readonly ITripManager _tripManager;
        private readonly IUserInfoManager _userInfoManager;
        private readonly IUserInfoService _userInfoService;
        /// <summary>
        /// Token of the ApplicationInitializedEvent subscription made in OnAppearing;
        /// OnDisappearing uses it to unsubscribe.
        /// </summary>
        private SubscriptionToken _bootstrapperInitializedEventToken;
        /// <summary>
        /// Source of the most recent pin load; each UpdateMapAsync cancels it and replaces it.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Cached pin lists per category. Null means not fetched yet, and UpdatePinsOnMapAsync
        /// fills each one at most once through ??=, except for the construction site and traffic
        /// lists, which are fetched again while they are empty.
        /// </summary>
        private IEnumerable<CustomPin> _chargingStations;
        private IEnumerable<CustomPin> _constructionSites;
        /// <summary>
        /// Last MapTypes value applied by ChangeMapLayers, kept apart from _mapType1, which backs
        /// the Xamarin.Forms MapType property bound by the view.
        /// </summary>
        private MapTypes _mapType;
        /// <summary>
        /// Model passed under "PointOfInterest". While it is non-null the page is in
        /// point-of-interest mode.
        /// </summary>
        private object _pointOfInterest;
        private IEnumerable<CustomPin> _restAreas;
        /// <summary>
        /// Pins passed with a route; InitRouteInfo sets this to an empty list when none are given.
        /// </summary>
        private IEnumerable<CustomPin> _routePins;
        private IEnumerable<CustomPin> _salesLocations;
        private IEnumerable<CustomPin> _trafficMessages;
        /// <summary>
        /// Set by the first refresh that the initialization event triggers and never reset, so that
        /// event refreshes the map at most once per instance.
        /// </summary>
        private bool _wasInitializationEventTriggered;
        private IEnumerable<CustomPin> _webcams;
        private IEnumerable<CustomPin> _parkAndDrives;
        /// <summary>
        /// Read from the navigation parameters; used only for the filters built in
        /// point-of-interest mode.
        /// </summary>
        private bool _showTrafficInformationByDefault;
        private bool _accessibilityButtons;
        private string _telraraTileUrlTemplate;
        private bool _cachePins;
        /// <summary>
        /// Starts true so the loading state shows until the first UpdateMapAsync sets it from
        /// DataInitialized.
        /// </summary>
        private bool _isDataBeingLoaded = true;
        private bool _isDeveloperModeActive;
        private bool _isLayersButtonVisible;
        private bool _isMapFiltersVisible;
        private bool _locationEnabled;
        private double _mapDiameter;
        private MapFiltersModel _mapFilters;
        private MapType _mapType1;
        private bool _navigateToPinsEnabled;
        private DelegateCommand _openMapPinZoomEditPageCommand;
        private DelegateCommand _openMapSettingsCommand;
        private DelegateCommand<CustomPin> _pinClicked;
        private ObservableCollection<CustomPin> _pinsSource;
        private Position _position;
        private TripModel _routeTrip;
        private ObservableCollection<TripModel> _trips;

        public MapPageViewModel(ILoggerProxy log, INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics, IBootstrapper bootstrapper, IEventAggregator eventAggregator,
            IThemeService themeService, IAccessibilityService accessibilityService, ISettings settings,
            IMapManager mapManager, ILocationService locationService, ITripManager tripManager,
            IRouteManager routeManager, IUserInfoService userInfoService, IUserInfoManager userInfoManager,
            IPermissions permissions, IMapDrawingService mapDrawingService)
            : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService,
                settings)
        {
            _userInfoService = userInfoService;
            _mapManager = mapManager;
            _locationService = locationService;
            _tripManager = tripManager;
            _routeManager = routeManager;
            _permissions = permissions;
            _bootstrapper = bootstrapper;
            _userInfoManager = userInfoManager;
            _mapDrawingService = mapDrawingService;
            // The onboarding setting is read once here; later changes to it are not picked up by
            // this instance.
            AccessibilityButtons = _settings.Onboarding().UseAccessibilityButtons;
            // Setting IsMapFiltersVisible to false and then to true raises two change
            // notifications when the panel was already visible, and one when it was hidden.
            OpenMapSettingsCommand = new DelegateCommand(() =>
            {
                HideAllSlideInPages();
                IsBottomSheetVisible = true;
                IsMapFiltersVisible = true;
            });
            // The async lambda becomes an async void handler, so no caller can observe its
            // exceptions. A null pin or a failed navigation is logged here instead.
            PinClicked = new DelegateCommand<CustomPin>(async pin =>
            {
                try
                {
                    await OpenDetailsPageAsync(pin.Model);
                }
                catch (Exception e)
                {
                    _log.Error(e.Message, e);
                }
            }
            );
            // Reads the developer mode setting each time the command runs, not the
            // IsDeveloperModeActive value captured in the constructor.
            OpenMapPinZoomEditPageCommand = new DelegateCommand(async () =>
            {
                if (!_settings.Global().DevelopmenMode)
                {
                    _log.Error("Map pin developer page requested, but developer mode is turned off!", null);
                    return;
                }
                try
                {
                    await navigationService.NavigateAsync("MapPinZoomEditPage");
                }
                catch (Exception e)
                {
                    _log.Error(e.Message, e);
                }
            });
            // Defaults for the normal map. A located point of interest narrows the diameter to
            // 0.7, and UpdateMapAsync sets CachePins again from the route mode.
            MapDiameter = 2.0d;
            NavigateToPinsEnabled = false;
            CachePins = true;
            IsDeveloperModeActive = _settings.Global().DevelopmenMode;
        }

        /// <summary>
        /// True between OnAppearing and OnDisappearing. Because the field is static, any instance
        /// that appears or disappears changes it for all instances.
        /// </summary>
        public static bool IsOnAppearing
        {
            get
            {
                lock (Lock)
                {
                    return _isOnAppearing;
                }
            }
            protected set
            {
                lock (Lock)
                {
                    _isOnAppearing = value;
                }
            }
        }

        public bool AccessibilityButtons
        {
            get { return _accessibilityButtons; }
            set
            {
                if (_accessibilityButtons == value)
                {
                    return;
                }
                _accessibilityButtons = value;
                OnPropertyChanged();
            }
        }

        public string TelraraTileUrlTemplate
        {
            get { return _telraraTileUrlTemplate; }
            set
            {
                if (string.Equals(_telraraTileUrlTemplate, value, StringComparison.Ordinal))
                {
                    return;
                }
                _telraraTileUrlTemplate = value;
                OnPropertyChanged();
            }
        }

        public bool CachePins
        {
            get { return _cachePins; }
            set
            {
                if (_cachePins == value)
                {
                    return;
                }
                _cachePins = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True only when the webcams, charging stations and rest areas have all finished
        /// initializing. It drives IsDataBeingLoaded and the one deferred refresh in OnAppearing.
        /// </summary>
        public bool DataInitialized => _bootstrapper.AppInitState.WebCamsInitialized &&
                                       _bootstrapper.AppInitState.ChargingStationsInitialized &&
                                       _bootstrapper.AppInitState.RestAreasInitialized;

        public bool IsDataBeingLoaded
        {
            get { return _isDataBeingLoaded; }
            set
            {
                if (_isDataBeingLoaded == value)
                {
                    return;
                }
                _isDataBeingLoaded = value;
                OnPropertyChanged();
            }
        }
        public bool IsDeveloperModeActive
        {
            get { return _isDeveloperModeActive; }
            set
            {
                if (_isDeveloperModeActive == value)
                {
                    return;
                }
                _isDeveloperModeActive = value;
                OnPropertyChanged();
            }
        }

        public bool IsLayersButtonVisible
        {
            get { return _isLayersButtonVisible; }
            set
            {
                if (_isLayersButtonVisible == value)
                {
                    return;
                }
                _isLayersButtonVisible = value;
                OnPropertyChanged();
            }
        }

        public bool IsMapFiltersVisible
        {
            get { return _isMapFiltersVisible; }
            set
            {
                if (_isMapFiltersVisible == value)
                {
                    return;
                }
                _isMapFiltersVisible = value;
                OnPropertyChanged();
            }
        }

        public bool LocationEnabled
        {
            get { return _locationEnabled; }
            set
            {
                if (_locationEnabled == value)
                {
                    return;
                }
                _locationEnabled = value;
                OnPropertyChanged();
            }
        }

        public double MapDiameter
        {
            get { return _mapDiameter; }
            set
            {
                if (_mapDiameter == value)
                {
                    return;
                }
                _mapDiameter = value;
                OnPropertyChanged();
            }
        }

        public MapFiltersModel MapFilters
        {
            get { return _mapFilters; }
            set
            {
                if (Equals(_mapFilters, value))
                {
                    return;
                }
                _mapFilters = value;
                OnPropertyChanged();
            }
        }

        public MapType MapType
        {
            get { return _mapType1; }
            set
            {
                if (_mapType1 == value)
                {
                    return;
                }
                _mapType1 = value;
                OnPropertyChanged();
            }
        }

        public bool NavigateToPinsEnabled
        {
            get { return _navigateToPinsEnabled; }
            set
            {
                if (_navigateToPinsEnabled == value)
                {
                    return;
                }
                _navigateToPinsEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Normal mode is the only mode that shows the layers button and stores filter changes.
        /// </summary>
        public bool NormalMapMode => !PoIPassedAsParameter && !RoutePassedAsParameter;

        public DelegateCommand OpenMapPinZoomEditPageCommand
        {
            get { return _openMapPinZoomEditPageCommand; }
            set
            {
                if (Equals(_openMapPinZoomEditPageCommand, value))
                {
                    return;
                }
                _openMapPinZoomEditPageCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand OpenMapSettingsCommand
        {
            get { return _openMapSettingsCommand; }
            set
            {
                if (Equals(_openMapSettingsCommand, value))
                {
                    return;
                }
                _openMapSettingsCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand<CustomPin> PinClicked
        {
            get { return _pinClicked; }
            set
            {
                if (Equals(PinClicked, value))
                {
                    return;
                }
                _pinClicked = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<CustomPin> PinsSource
        {
            get { return _pinsSource; }
            set
            {
                if (Equals(PinsSource, value))
                {
                    return;
                }
                _pinsSource = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Computed with no change notification of its own, so callers read it after
        /// InitPointOfInterest has set _pointOfInterest.
        /// </summary>
        public bool PoIPassedAsParameter => _pointOfInterest != null;

        public Position Position
        {
            get { return _position; }
            set
            {
                if (_position == value)
                {
                    return;
                }
                _position = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True when either a trip or at least one route pin was passed. For example, an empty pin
        /// list and a null trip give false.
        /// </summary>
        public bool RoutePassedAsParameter => RouteTrip != null || _routePins?.Any() == true;

        public TripModel RouteTrip
        {
            get { return _routeTrip; }
            set
            {
                if (Equals(_routeTrip, value))
                {
                    return;
                }
                _routeTrip = value;
                // Also notifies the two computed properties that depend on RouteTrip, so bindings
                // to them refresh.
                OnPropertyChanged(nameof(RoutePassedAsParameter));
                OnPropertyChanged(nameof(NormalMapMode));
                OnPropertyChanged();
            }
        }

        public ObservableCollection<TripModel> Trips
        {
            get { return _trips; }
            set
            {
                if (Equals(Trips, value))
                {
                    return;
                }
                _trips = value;
                OnPropertyChanged();
            }
        }

        public bool WebCamsInitialized => _bootstrapper.AppInitState.WebCamsInitialized;

        /// <summary>
        /// Runs as async void, so base.OnAppearing and the subscription happen only after the
        /// permission query completes. The query's result is not read here.
        /// </summary>
        public override async void OnAppearing()
        {
            await _permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
            IsOnAppearing = true;
            _bootstrapperInitializedEventToken =
                _eventAggregator.GetEvent<ApplicationInitializedEvent>().Subscribe(async __ =>
                {
                    // Refreshes only when all data that DataInitialized requires is ready, and
                    // only the first time for this instance.
                    if (DataInitialized && !_wasInitializationEventTriggered)
                    {
                        _wasInitializationEventTriggered = true;
                        await UpdateMapAsync();
                    }
                });
            base.OnAppearing();
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            // Pairs with the subscription in OnAppearing, so each appearance holds one
            // subscription at a time.
            _eventAggregator.GetEvent<ApplicationInitializedEvent>().Unsubscribe(_bootstrapperInitializedEventToken);
            IsOnAppearing = false;
        }

        /// <summary>
        /// The order matters. InitMapFilters reads the mode flags set by InitRouteInfo and
        /// InitPointOfInterest, and the traffic default set by InitMapSettings. InitPointOfInterest
        /// runs after InitRouteInfo, so a point of interest turns NavigateToPinsEnabled off.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);
                InitMapSettings(parameters);
                InitRouteInfo(parameters);
                InitPointOfInterest(parameters);
                InitMapFilters();
                // Assigning a different filters object in InitMapFilters already triggers a
                // refresh through OnPropertyChanged. This call also covers an unchanged filters
                // object, and when both calls run, the later one cancels the earlier pin load.
                await UpdateMapAsync();
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Every property setter of this class passes through here, but only a MapFilters change
        /// refreshes the map. The method is async void, so failures are logged rather than thrown
        /// to the setter.
        /// </summary>
        public override async void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            try
            {
                base.OnPropertyChanged(propertyName);
                if (propertyName == nameof(MapFilters))
                {
                    await UpdateMapAsync();
                    // Only normal mode stores filters, so the filters built for a point of
                    // interest or a route do not replace the user's stored choice.
                    if (NormalMapMode)
                    {
                        await Task.Run(async () =>
                        {
                            await _userInfoManager.SaveMapFiltersAsync(MapFilters);
                        });
                    }
                }
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Maps the filter's MapTypes to the Xamarin.Forms MapType. Hybrid and Satellite map across
        /// directly, and anything else, Standard included, becomes Street. Because _mapType starts
        /// at its default, the first call always applies. For example, an unchanged non-default
        /// Standard later skips the remap.
        /// </summary>
        private void ChangeMapLayers()
        {
            if (_mapType != MapFilters.MapType || _mapType == default(MapTypes))
            {
                if (MapFilters.MapType == default(MapTypes))
                {
                    // Writes Standard into the filters object itself, so an unset type is replaced
                    // there as well.
                    MapFilters.MapType = MapTypes.Standard;
                }
                MapType = MapFilters.MapType switch
                {
                    MapTypes.Satellite => MapType.Satellite,
                    MapTypes.Hybrid => MapType.Hybrid,
                    _ => MapType.Street
                };
                _mapType = MapFilters.MapType;
            }
            // The traffic tile overlay is on only while bridator filter is set; a null template removes
            // it.
            TelraraTileUrlTemplate = MapFilters.ShowTrafficInformation ? _settings.Global().TelraraTileUrlTemplate : null;
        }

        /// <summary>
        /// Returns a marker pin only for a valid location that came from settings. A valid device
        /// location only re-centres the map and returns null. A missing or invalid result is
        /// replaced by the service's default location before re-centring.
        /// </summary>
        private async Task<CustomPin> GetPredefinedLocationAsync()
        {
            var locationResult = await _locationService.GetCurrentLocationAsync();
            var location = locationResult;
            // A valid location from settings gets bridator own marker pin. A valid device location only
            // re-centres the map.
            if (location is {IsValid: true})
            {
                if (location.Location.IsFromSettings)
                {
                    var pin = new CustomPin
                    {
                        Position = new Position(location.Location.Latitude, location.Location.Longitude),
                        Label = TranslationHelper.GetResource(TranslationKeys.CurrentLocation),
                        Icon = _mapDrawingService.SvgToPngToByteArray(PinIcon, 100, 100)
                    };
                    // Position is bound by the view, so location updates are marshalled to the
                    // main thread.
                    await Device.InvokeOnMainThreadAsync(() => UpdateLocation(location));
                    return pin;
                }
            }
            else
            {
                location = _locationService.GetDefaultLocation();
            }
            await Device.InvokeOnMainThreadAsync(() => UpdateLocation(location));
            return null;
        }

        private void HideAllSlideInPages()
        {
            IsMapFiltersVisible = false;
        }

        /// <summary>
        /// Picks the filters for the current mode. A point of interest shows only its own category;
        /// for example, a WebCamModel enables ShowWebcams alone, with saved routes off. A route
        /// uses the global defaults. The normal map uses the user's stored filters, or the defaults
        /// when there are none.
        /// </summary>
        private void InitMapFilters()
        {
            IsLayersButtonVisible = NormalMapMode;
            if (PoIPassedAsParameter) //Do not save these values in database
            {
                MapFilters = new MapFiltersModel
                {
                    MapType = MapTypes.Standard,
                    ShowMyRoutes = false,
                    ShowSalesLocations = _pointOfInterest is SalesLocationModel,
                    ShowChargingStations = _pointOfInterest is EChargingStationModel,
                    ShowRestAreas = _pointOfInterest is ParkingInfoModel,
                    ShowConstructionSites = _pointOfInterest is ConstructionSiteModel,
                    ShowTrafficInformation = _showTrafficInformationByDefault,
                    ShowTrafficMessages = _pointOfInterest is TrafficModel,
                    ShowWebcams = _pointOfInterest is WebCamModel,
                    ShowParkAndDrives = _pointOfInterest is ParkAndDriveModel
                };
                return;
            }
            var defaultFilters = GlobalConstants.DefaultMapFilter;
            if (RoutePassedAsParameter)
            {
                MapFilters = defaultFilters;
                return;
            }
            MapFilters = _userInfoService.MapFilters ?? defaultFilters;
        }

        private void InitMapSettings(INavigationParameters parameters)
        {
            // A null parameter set yields false.
            _showTrafficInformationByDefault = parameters?.GetValue<bool>("ShowTrafficInformationOnMap") ?? false;
        }

        /// <summary>
        /// Reads the passed model, and does nothing more when none was passed.
        /// </summary>
        private void InitPointOfInterest(INavigationParameters parameters)
        {
            _pointOfInterest = parameters?.GetValue<object>("PointOfInterest");
            if (!PoIPassedAsParameter)
            {
                return;
            }
            NavigateToPinsEnabled = false;
            if (_pointOfInterest is ILocationHolder location)
            {
                // Both coordinates must be strictly positive; otherwise Position keeps its current
                // value, while the diameter still narrows.
                if (location.Latitude > 0 && location.Longitude > 0)
                {
                    Position = new Position(location.Latitude, location.Longitude);
                }
                MapDiameter = 0.7d;
                return;
            }
            // Reached only for models that are not an ILocationHolder, so it is the only branch
            // that looks at KmFromPosition.
            if (_pointOfInterest is ConstructionSiteModel constructionSiteModel)
            {
                // A construction site passed in this way turns pin caching off and centres on bridator
                // KmFromPosition.
                CachePins = false;
                var position = constructionSiteModel.KmFromPosition;
                if (position.Latitude > 0 && position.Longitude > 0)
                {
                    Position = new Position(position.Latitude, position.Longitude);
                }
            }
        }

        /// <summary>
        /// Reads a tuple of route pins and a trip. A missing entry gives an empty pin list and a
        /// null trip, which leaves RoutePassedAsParameter false.
        /// </summary>
        private void InitRouteInfo(INavigationParameters parameters)
        {
            var mapDetails = parameters?.GetValue<Tuple<IList<CustomPin>, TripModel>>("RouteMapDetails");
            _routePins = mapDetails?.Item1 ?? new List<CustomPin>();
            RouteTrip = mapDetails?.Item2 ?? null;
            // Pin navigation is enabled only in route mode; InitPointOfInterest may turn it off
            // again afterwards.
            NavigateToPinsEnabled = RoutePassedAsParameter;
        }

        /// <summary>
        /// Maps the model type to a page name. An unlisted type is logged as a warning and causes
        /// no navigation.
        /// </summary>
        private async Task NavigateToDetailsAsync(object model)
        {
            string page = null;
            if (model is TrafficModel)
            {
                page = "TrafficDetailsPage";
            }
            else if (model is ParkingInfoModel)
            {
                page = "RestAreaDetailsPage";
            }
            else if (model is WebCamModel)
            {
                page = "WebCamDetailsPage";
            }
            else if (model is ConstructionSiteModel)
            {
                page = "ConstructionSiteDetailsPage";
            }
            else if (model is EChargingStationModel)
            {
                page = "ChargingStationDetailsPage";
            }
            else if (model is SalesLocationModel)
            {
                page = "SalesLocationDetailsPage";
            }
            else if (model is ParkAndDriveModel)
            {
                page = "ParkAndDriveDetailsPage";
            }
            if (string.IsNullOrEmpty(page))
            {
                _log.Warn("Details page for the type {0} is not implemented", model.GetType());
                return;
            }
            // In point-of-interest mode it goes back and hands the tapped model to the previous
            // page instead of pushing a new details page.
            if (PoIPassedAsParameter)
            {
                await NavigationService.GoBackAsync(new NavigationParameters
                {
                    {"PointOfInterest", model}, {"DisableMapNavigationButtons", true}
                });
            }
            else
            {
                // Outside point-of-interest mode it opens the details page and passes this view
                // model's type as OriginPageType.
                await NavigationService.NavigateAsync(page, new NavigationParameters
                {
                    {"PointOfInterest", model}, {"OriginPageType", GetType()}, {"DisableMapNavigationButtons", true}
                });
            }
        }

        /// <summary>
        /// The first check returns for any other model type before the slide-in panels are touched,
        /// so tapping such a pin changes nothing.
        /// </summary>
        private async Task OpenDetailsPageAsync(object mapItem)
        {
            if (mapItem.IsNot<ParkingInfoModel>()
                && mapItem.IsNot<WebCamModel>()
                && mapItem.IsNot<TrafficModel>()
                && mapItem.IsNot<ConstructionSiteModel>()
                && mapItem.IsNot<EChargingStationModel>()
                && mapItem.IsNot<SalesLocationModel>()
                && mapItem.IsNot<ParkAndDriveModel>())
            {
                return;
            }
            HideAllSlideInPages();
            if (mapItem is ParkingInfoModel restArea)
            {
                await NavigateToDetailsAsync(restArea);
            }
            else if (mapItem is WebCamModel webCam)
            {
                await NavigateToDetailsAsync(webCam);
            }
            else if (mapItem is TrafficModel traffic)
            {
                await NavigateToDetailsAsync(traffic);
            }
            else if (mapItem is ConstructionSiteModel constructionSite)
            {
                await NavigateToDetailsAsync(constructionSite);
            }
            else if (mapItem is EChargingStationModel chargingStation)
            {
                await NavigateToDetailsAsync(chargingStation);
            }
            else if (mapItem is SalesLocationModel salesLocation)
            {
                await NavigateToDetailsAsync(salesLocation);
            }
            else if (mapItem is ParkAndDriveModel parkAndDrive)
            {
                await NavigateToDetailsAsync(parkAndDrive);
            }
        }

        /// <summary>
        /// Ignored in point-of-interest mode, so the device position cannot move the map away from
        /// the passed point.
        /// </summary>
        private void UpdateLocation(LocationServiceResult location)
        {
            if (PoIPassedAsParameter || (location != null && !location.IsValid))
            {
                return;
            }
            // A missing Location gives 0, which the strictly positive check below rejects, leaving
            // Position unchanged.
            var latitude = location.Location?.Latitude ?? 0.0d;
            var longitude = location.Location?.Longitude ?? 0.0d;
            if (latitude > 0 && longitude > 0)
            {
                Position = new Position(latitude, longitude);
            }
        }

        /// <summary>
        /// Returns once the background pin load has started, not when the pins are published. The
        /// flags and layers are set on the main thread first because the view binds them.
        /// </summary>
        private async Task UpdateMapAsync()
        {
            try
            {
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    IsDataBeingLoaded = !DataInitialized;
                    // Pin caching is turned off in route mode.
                    CachePins = !RoutePassedAsParameter;
                    ChangeMapLayers();
                });
                // Cancelling the previous source stops an older pin load at bridator next cancellation
                // check, so a slower earlier run cannot overwrite the pins of a newer filter
                // choice.
                _cancellationTokenSource?.Cancel();
                _cancellationTokenSource = new CancellationTokenSource();
                // The task is discarded, so its errors are handled inside it.
                _ = Task.Run(async () =>
                {
                    // Cancellation is the normal outcome when a newer UpdateMapAsync replaces this
                    // load, so OperationCanceledException is swallowed and all other errors are
                    // logged.
                    try
                    {
                        await UpdatePinsOnMapAsync(_cancellationTokenSource.Token);
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception e)
                    {
                        _log.Error(e.Message, e);
                    }
                }, _cancellationTokenSource.Token);
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Collects pins in a fixed order: the settings location, then each enabled category, then
        /// the route pins, and finally the destination pins added by UpdateTripsAsync. Cancellation
        /// is checked only after the fetches, before the trips are loaded and before publishing, so
        /// a superseded run still completes its fetches.
        /// </summary>
        private async Task UpdatePinsOnMapAsync(CancellationToken cancellationToken)
        {
            var pins = new List<CustomPin>();
            var predefinedLocation = await GetPredefinedLocationAsync();
            if (predefinedLocation != null)
            {
                pins.Add(predefinedLocation);
            }
            if (MapFilters.ShowWebcams)
            {
                // After the first fetch the cached list is reused, even when the filter is turned
                // off and later on again.
                _webcams ??= await _mapManager.GetWebcamPinsAsync();
                pins.AddRange(_webcams);
            }
            if (MapFilters.ShowRestAreas)
            {
                _restAreas ??= await _mapManager.GetRestAreaPinsAsync();
                pins.AddRange(_restAreas);
            }
            if (MapFilters.ShowParkAndDrives)
            {
                _parkAndDrives ??= await _mapManager.GetParkAndDrivePinsAsync();
                pins.AddRange(_parkAndDrives);
            }
            if (MapFilters.ShowChargingStations)
            {
                _chargingStations ??= await _mapManager.GetChargingStationPinsAsync();
                pins.AddRange(_chargingStations);
            }
            if (MapFilters.ShowConstructionSites)
            {
                _constructionSites ??= await _mapManager.GetConstructionSitePinsAsync();
                // A null or empty result is fetched again with true. Because the empty list then
                // stays cached, later updates skip the first call and repeat only the call with
                // true until it returns pins.
                if (_constructionSites?.Any() != true)
                {
                    _constructionSites = await _mapManager.GetConstructionSitePinsAsync(true);
                }
                pins.AddRange(_constructionSites);
            }
            if (MapFilters.ShowSalesLocations)
            {
                _salesLocations ??= await _mapManager.GetSalesLocationPinsAsync();
                pins.AddRange(_salesLocations);
            }
            if (MapFilters.ShowTrafficMessages)
            {
                _trafficMessages ??= await _mapManager.GetTrafficMessagePinsAsync();
                // Same retry as for construction sites: an empty cached list is fetched again with
                // true on every update.
                if (_trafficMessages?.Any() != true)
                {
                    _trafficMessages = await _mapManager.GetTrafficMessagePinsAsync(true);
                }
                pins.AddRange(_trafficMessages);
            }
            if (_routePins?.Any() == true)
            {
                pins.AddRange(_routePins);
            }
            // Builds a copy that UpdateTripsAsync extends with destination pins, so that call must
            // come before the ObservableCollection is built from it.
            var fetchedPins = pins.ToList();
            cancellationToken.ThrowIfCancellationRequested();
            await UpdateTripsAsync(MapFilters.ShowMyRoutes, fetchedPins);
            var observableFetchedPins = new ObservableCollection<CustomPin>(fetchedPins);
            cancellationToken.ThrowIfCancellationRequested();
            // PinsSource gets a new collection each time instead of being changed in place, so the
            // view receives the whole pin set at once.
            await Device.InvokeOnMainThreadAsync(() => PinsSource = observableFetchedPins);
        }

        /// <summary>
        /// When saved routes are shown, each route with both endpoints adds two destination pins to
        /// the list passed in and adds its trips, each flagged as selected; a route missing an
        /// endpoint is skipped. For example, two routes where one lacks DestinationTo add two pins
        /// and the trips of one route. The passed RouteTrip is appended last.
        /// </summary>
        private async Task UpdateTripsAsync(bool showMyRoutes, IList<CustomPin> pins)
        {
            var trips = new List<TripModel>();
            if (showMyRoutes)
            {
                var routes = await _routeManager.GetRoutesAsync();
                if (routes != null)
                {
                    foreach (var route in routes)
                    {
                        if (route.DestinationFrom == null || route.DestinationTo == null)
                        {
                            continue;
                        }
                        pins.Add(_mapManager.GetDestinationPin(route.DestinationFrom));
                        pins.Add(_mapManager.GetDestinationPin(route.DestinationTo));
                        var destinationResults = await _tripManager.GetTripAsync(route.DestinationFrom,
                            route.DestinationTo, route.TravelType);
                        if (destinationResults != null)
                        {
                            destinationResults.ForEach(trip => trip.IsSelected = true);
                            trips.AddRange(destinationResults);
                        }
                    }
                }
            }
            if (RouteTrip != null)
            {
                trips.Add(RouteTrip);
            }
            // Trips is always replaced, and becomes empty when saved routes are hidden and no
            // route trip was passed.
            await Device.InvokeOnMainThreadAsync(() => Trips = new ObservableCollection<TripModel>(trips));
        }
    }
}
