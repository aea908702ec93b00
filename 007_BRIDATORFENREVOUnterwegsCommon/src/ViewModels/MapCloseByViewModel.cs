/*
 * Drives a close-by map block. On navigation it reads the current location and permission state
 * and builds filter chips. It then gathers pins within SearchRadius of that location for sales
 * locations, traffic, construction sites, webcams, rest areas and charging stations, and builds a
 * list of nearby announcements. Pin sets are fetched from the map manager, filtered by distance,
 * cached in fields, and added to or removed from the working list _allPins as chips are toggled;
 * each change republishes a copy as CustomPins. Loading runs inside Task.Run, and bound properties
 * are assigned through Device.BeginInvokeOnMainThread.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace BRIDATOR.FENREVO.Unterwegs.Common.ViewModels
{
    [Description("Close by home block")]
    public partial class MapCloseByViewModel : RegionModelBase
    {
        #region Fields

        /// <summary>
        /// Chip identifiers set in InitTrafficChips and matched by the switch in
        /// ManagePinsForTrafficChipsAsync. The two must stay in step, because an unknown Id falls
        /// to the default case and changes no pins.
        /// </summary>
        private const string CloseByElectric = "CloseByElectric";
        private const string CloseByParkingSpace = "CloseByParkingSpace";
        private const string CloseByTraffic = "CloseByTraffic";
        private const string CloseByWebcams = "CloseByWebcams";
        /// <summary>
        /// Radius handed to the distance service for every pin set, the traffic message list and
        /// the construction site lookup. Its unit is whatever those services expect.
        /// </summary>
        private const int SearchRadius = 1000;
        private readonly IBootstrapper _bootstrapper;
        private readonly IConnectivity _connectivity;
        private readonly IConstructionSitesManager _constructionSitesManager;
        private readonly IDistanceCalculationService _distanceCalculationService;
        private readonly ILocationService _locationService;
        private readonly IMapManager _mapManager;
        private readonly IPerformanceManager _performanceManager;
        private readonly IMapDrawingService _mapDrawingService;
        private readonly IPermissions _permissions;
        private readonly ITrafficManager _trafficManager;
        /// <summary>
        /// Working list of the pins currently shown. It stays null until InitMapAsync creates it,
        /// and while it is null both AddOrRemovePins and ManagePinsForTrafficChipsAsync do nothing.
        /// Chip taps before the map loads therefore only flip the chip state.
        /// </summary>
        private List<CustomPin> _allPins;
        /// <summary>
        /// Per-category caches of distance-filtered pins. A cache is fetched again only while it is
        /// null or empty, so a category with no nearby pins is queried again on each chip toggle.
        /// </summary>
        private IEnumerable<CustomPin> _chargingStationsPins;
        /// <summary>
        /// Kept so that OnNavigatedTo can run the traffic chip a second time with a backend refresh
        /// after the map is built.
        /// </summary>
        private FilterItemModel _closeByTrafficFilterItemModel;
        /// <summary>
        /// Last location read in OnNavigatedTo, written from a Task.Run worker. When the navigation
        /// parameter is false it is not read again, and the previous value is reused.
        /// </summary>
        private Implementations.LocationService.LocationServiceResult _location;
        private IEnumerable<CustomPin> _parkingSpacesPins;
        private IEnumerable<CustomPin> _trafficPins;
        private IEnumerable<CustomPin> _webcamPins;
        private ObservableCollection<IAnnouncementHolder> _announcements;
        private string _telraraTileUrlTemplate;
        private IEnumerable<ConstructionSiteModel> _constructionSites;
        private ObservableCollection<CustomPin> _customPins;
        private bool _isFilterVisible;
        private bool _isMapVisible;
        private bool _isNoLocationVisible;
        private bool _locationEnabled;
        private DelegateCommand _mapModeCommand;
        private IList<string> _mapTileUrlTemplates;
        private DelegateCommand<FilterItemModel> _onTrafficChipTappedCommand;
        private Position _position;
        private DelegateCommand<ConstructionSiteModel> _showConstructionSitesDetailsCommand;
        private bool _showNoConnection;
        private DelegateCommand<TrafficModel> _showTrafficDetailsCommand;
        private ObservableCollection<FilterItemModel> _trafficChips;
        private IEnumerable<TrafficModel> _trafficMessages;
        private string _vaoTileUrlTemplate;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Stores the services, creates the four commands and fills the tile templates from global
        /// settings, so the templates are bound before any navigation happens.
        /// </summary>
        public MapCloseByViewModel(ILoggerProxy log, INavigationServiceProxy navigationService, IMatomoAnalyticsDecorator matomoAnalytics,
            ILocationService locationService, IEventAggregator eventAggregator, IMapManager mapManager, ITrafficManager trafficManager,
            IConstructionSitesManager constructionSitesManager, IDistanceCalculationService distanceCalculationService, IConnectivity connectivity,
            IPermissions permissions, IBootstrapper bootstrapper, IPerformanceManager performanceManager, ISettings settings,
            IMapDrawingService mapDrawingService)
            : base(log, navigationService, matomoAnalytics, eventAggregator, settings: settings)
        {
            _locationService = locationService;
            _mapManager = mapManager;
            _trafficManager = trafficManager;
            _permissions = permissions;
            _distanceCalculationService = distanceCalculationService;
            _constructionSitesManager = constructionSitesManager;
            _bootstrapper = bootstrapper;
            _performanceManager = performanceManager;
            _connectivity = connectivity;
            _mapDrawingService = mapDrawingService;

            this.MapModeCommand = new DelegateCommand(async () =>
            {
                try
                {
                    _matomoAnalytics.TrackEvent(MatomoCategory.Navigation, MatomoAction.ButtonClicked, $"CloseBy: Map");
                    await this.NavigationService.NavigateAsync("Map");
                }
                catch (Exception exception)
                {
                    this._log.Error(exception.Message, exception);
                }
            });

            OnTrafficChipTappedCommand = new DelegateCommand<FilterItemModel>(async (chip) =>
            {
                try
                {
                    // The loader is started on every tap but stopped only once MapInitialized
                    // reports all four bootstrapper data sets ready. Until then the tap leaves it
                    // running.
                    await StartLoadingActivityIndicator();
                    // The chip is toggled before processing, so ManagePinsForTrafficChipsAsync
                    // sees the new state: its pins are added when selected and removed when not.
                    chip.IsSelected = !chip.IsSelected;

                    // Pin work runs off the UI thread; the bound properties it changes are posted
                    // back to the main thread inside that method.
                    await Task.Run(async () =>
                    {
                        await ManagePinsForTrafficChipsAsync(chip);
                    });
                }
                catch (Exception exception)
                {
                    this._log.Error(exception.Message, exception);
                }
                finally
                {
                    //only stop the loader after initializing is complete
                    if (this.MapInitialized)
                    {
                        this.StopLoadingActivityIndicator();
                    }
                }
            });

            ShowTrafficDetailsCommand = new DelegateCommand<TrafficModel>(async (model) =>
            {
                // The details page receives the tapped model, the whole current TrafficMessages
                // list to step through, and this view model's type as the origin.
                var navParams = new NavigationParameters
                {
                    {"PointOfInterest", model},
                    {"PointOfInterestNavigatorList", TrafficMessages},
                    {"OriginPageType", this.GetType()}
                };

                await navigationService.NavigateAsync("TrafficDetailsPage", navParams);
            });

            ShowConstructionSitesDetailsCommand = new DelegateCommand<ConstructionSiteModel>(async (model) =>
            {
                // Same parameter shape as the traffic details command, with ConstructionSites as
                // the list to step through.
                var navParams = new NavigationParameters
                {
                    {"PointOfInterest", model},
                    {"PointOfInterestNavigatorList", ConstructionSites},
                    {"OriginPageType", this.GetType()}
                };

                await navigationService.NavigateAsync("ConstructionSiteDetailsPage", navParams);
            });

            this.InitMapTemplates();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Collection-typed setters compare with object.Equals, which for these collection types is
        /// reference equality. Assigning a new collection therefore always raises a change, even
        /// with identical content, and this class always assigns new instances.
        /// </summary>
        public ObservableCollection<IAnnouncementHolder> Announcements
        {
            get
            {
                return this._announcements;
            }

            set
            {
                if (object.Equals(this.Announcements, value))
                {
                    return;
                }
                this._announcements = value;
                this.OnPropertyChanged("Announcements");
            }
        }

        /// <summary>
        /// Null hides the traffic tile layer; ShowTrafficMapLayer switches this between null and
        /// the configured template.
        /// </summary>
        public string TelraraTileUrlTemplate
        {
            get
            {
                return this._telraraTileUrlTemplate;
            }

            set
            {
                if (string.Equals(this._telraraTileUrlTemplate, value, StringComparison.Ordinal))
                {
                    return;
                }
                this._telraraTileUrlTemplate = value;
                this.OnPropertyChanged("TelraraTileUrlTemplate");
            }
        }

        public IEnumerable<ConstructionSiteModel> ConstructionSites
        {
            get
            {
                return this._constructionSites;
            }

            set
            {
                if (object.Equals(this.ConstructionSites, value))
                {
                    return;
                }
                this._constructionSites = value;
                this.OnPropertyChanged("ConstructionSites");
            }
        }

        /// <summary>
        /// Bound pin collection. After every chip change it is replaced as a whole with a snapshot
        /// copy of _allPins, and this class never modifies it in place.
        /// </summary>
        public ObservableCollection<CustomPin> CustomPins
        {
            get
            {
                return this._customPins;
            }

            set
            {
                if (object.Equals(this.CustomPins, value))
                {
                    return;
                }
                this._customPins = value;
                this.OnPropertyChanged("CustomPins");
            }
        }

        /// <summary>
        /// Set true only at the end of InitMapAsync, after the selected chips have been processed.
        /// </summary>
        public bool IsFilterVisible
        {
            get
            {
                return this._isFilterVisible;
            }

            set
            {
                if (this._isFilterVisible == value)
                {
                    return;
                }
                this._isFilterVisible = value;
                this.OnPropertyChanged("IsFilterVisible");
            }
        }

        /// <summary>
        /// True only after a valid location was read while online; set false when offline or when
        /// the location is invalid.
        /// </summary>
        public bool IsMapVisible
        {
            get
            {
                return this._isMapVisible;
            }

            set
            {
                if (this._isMapVisible == value)
                {
                    return;
                }
                this._isMapVisible = value;
                this.OnPropertyChanged("IsMapVisible");
            }
        }

        /// <summary>
        /// Shown instead of the map when the device is online but no valid location was obtained.
        /// </summary>
        public bool IsNoLocationVisible
        {
            get
            {
                return this._isNoLocationVisible;
            }

            set
            {
                if (this._isNoLocationVisible == value)
                {
                    return;
                }
                this._isNoLocationVisible = value;
                this.OnPropertyChanged("IsNoLocationVisible");
            }
        }

        /// <summary>
        /// True when the location-when-in-use permission is Granted. When false but a valid
        /// location exists, ManagePinsForTrafficChipsAsync draws an orange current-location pin.
        /// </summary>
        public bool LocationEnabled
        {
            get
            {
                return this._locationEnabled;
            }

            set
            {
                if (this._locationEnabled == value)
                {
                    return;
                }
                this._locationEnabled = value;
                this.OnPropertyChanged("LocationEnabled");
            }
        }

        public DelegateCommand MapModeCommand
        {
            get
            {
                return this._mapModeCommand;
            }

            set
            {
                if (object.Equals(this.MapModeCommand, value))
                {
                    return;
                }
                this._mapModeCommand = value;
                this.OnPropertyChanged("MapModeCommand");
            }
        }

        /// <summary>
        /// Holds one entry, the global map tile template, set once in the constructor.
        /// </summary>
        public IList<string> MapTileUrlTemplates
        {
            get
            {
                return this._mapTileUrlTemplates;
            }

            set
            {
                if (object.Equals(this.MapTileUrlTemplates, value))
                {
                    return;
                }
                this._mapTileUrlTemplates = value;
                this.OnPropertyChanged("MapTileUrlTemplates");
            }
        }

        public DelegateCommand<FilterItemModel> OnTrafficChipTappedCommand
        {
            get
            {
                return this._onTrafficChipTappedCommand;
            }

            set
            {
                if (object.Equals(this.OnTrafficChipTappedCommand, value))
                {
                    return;
                }
                this._onTrafficChipTappedCommand = value;
                this.OnPropertyChanged("OnTrafficChipTappedCommand");
            }
        }

        /// <summary>
        /// Map centre from the last valid location. Position is compared with ==, so reading the
        /// same coordinates again raises no change.
        /// </summary>
        public Position Position
        {
            get
            {
                return this._position;
            }

            set
            {
                if (this._position == value)
                {
                    return;
                }
                this._position = value;
                this.OnPropertyChanged("Position");
            }
        }

        public DelegateCommand<ConstructionSiteModel> ShowConstructionSitesDetailsCommand
        {
            get
            {
                return this._showConstructionSitesDetailsCommand;
            }

            set
            {
                if (object.Equals(this.ShowConstructionSitesDetailsCommand, value))
                {
                    return;
                }
                this._showConstructionSitesDetailsCommand = value;
                this.OnPropertyChanged("ShowConstructionSitesDetailsCommand");
            }
        }

        /// <summary>
        /// Set true when NetworkAccess is not Internet at the start of navigation, and reset to
        /// false when the location path runs.
        /// </summary>
        public bool ShowNoConnection
        {
            get
            {
                return this._showNoConnection;
            }

            set
            {
                if (this._showNoConnection == value)
                {
                    return;
                }
                this._showNoConnection = value;
                this.OnPropertyChanged("ShowNoConnection");
            }
        }

        public DelegateCommand<TrafficModel> ShowTrafficDetailsCommand
        {
            get
            {
                return this._showTrafficDetailsCommand;
            }

            set
            {
                if (object.Equals(this.ShowTrafficDetailsCommand, value))
                {
                    return;
                }
                this._showTrafficDetailsCommand = value;
                this.OnPropertyChanged("ShowTrafficDetailsCommand");
            }
        }

        /// <summary>
        /// Created by InitTrafficChips on the main thread; InitMapAsync iterates it to process the
        /// chips that are already selected.
        /// </summary>
        public ObservableCollection<FilterItemModel> TrafficChips
        {
            get
            {
                return this._trafficChips;
            }

            set
            {
                if (object.Equals(this.TrafficChips, value))
                {
                    return;
                }
                this._trafficChips = value;
                this.OnPropertyChanged("TrafficChips");
            }
        }

        /// <summary>
        /// Passed to the traffic details page as the list to step through.
        /// </summary>
        public IEnumerable<TrafficModel> TrafficMessages
        {
            get
            {
                return this._trafficMessages;
            }

            set
            {
                if (object.Equals(this.TrafficMessages, value))
                {
                    return;
                }
                this._trafficMessages = value;
                this.OnPropertyChanged("TrafficMessages");
            }
        }

        /// <summary>
        /// Set once from global settings in InitMapTemplates.
        /// </summary>
        public string VaoTileUrlTemplate
        {
            get
            {
                return this._vaoTileUrlTemplate;
            }

            set
            {
                if (string.Equals(this._vaoTileUrlTemplate, value, StringComparison.Ordinal))
                {
                    return;
                }
                this._vaoTileUrlTemplate = value;
                this.OnPropertyChanged("VaoTileUrlTemplate");
            }
        }


        // determines when map can be displayed (roughly) to hide unnecessary loading states
        private bool MapInitialized => _bootstrapper.AppInitState.ChargingStationsInitialized &&
                                       _bootstrapper.AppInitState.RestAreasInitialized &&
                                       _bootstrapper.AppInitState.SalesLocationsInitialized &&
                                       _bootstrapper.AppInitState.WebCamsInitialized;

        #endregion Properties

        #region Others

        /// <summary>
        /// The NavigateWithoutLoadingLatestData parameter splits the work into two phases. When it
        /// is null or absent, location and chips are read, then map, messages and the traffic
        /// refresh are loaded. When true, only location and chips are read, the static-data metric
        /// stops and the loader is left running. When false, the first phase is skipped and backend
        /// loading reuses the earlier _location. The method is async void, so exceptions are caught
        /// here and only logged.
        /// </summary>
        public override async void OnNavigatedTo(INavigationContext navigationContext)
        {
            bool? navigateWithoutLoadingLatestData = null;

            try
            {
                await this.StartLoadingActivityIndicator();

                navigateWithoutLoadingLatestData = navigationContext?.Parameters?.GetValue<bool?>("NavigateWithoutLoadingLatestData");
                // Connectivity is sampled once here, and both phases use this value; a connection
                // lost during loading is not checked again.
                var isOfflineBeforeNavigation = this._connectivity.NetworkAccess != NetworkAccess.Internet;

                // Runs for null and true.
                if (navigateWithoutLoadingLatestData != false)
                {
                    if (!isOfflineBeforeNavigation)
                    {
                        this.ShowNoConnection = false;

                        PermissionStatus currentLocationPermission = PermissionStatus.Unknown;
                        // Both reads run on a worker thread. The local permission status is
                        // assigned inside the lambda and read only after the await completes.
                        await Task.Run(async () =>
                        {
                            _location = await _locationService.GetCurrentLocationAsync(true);
                            currentLocationPermission = await _permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                        });

                        LocationEnabled = currentLocationPermission == PermissionStatus.Granted;

                        // Comparing with true treats a null result the same as an invalid one.
                        if (_location?.IsValid == true)
                        {
                            IsMapVisible = true;
                            IsNoLocationVisible = false;

                            Position = new Xamarin.Forms.Maps.Position(_location.Location.Latitude, _location.Location.Longitude);

                            // Chips are rebuilt on every first-phase navigation, which resets
                            // every chip to selected.
                            await Task.Run(() => InitTrafficChips());
                        }
                        else
                        {
                            IsMapVisible = false;
                            IsNoLocationVisible = true;
                        }
                    }
                    else
                    {
                        // Offline: the map is hidden and the no-connection state shown, while
                        // IsNoLocationVisible keeps its previous value.
                        IsMapVisible = false;
                        ShowNoConnection = true;
                    }
                }

                // Example: a parameter of true stops the static-data metric and skips backend
                // loading; null or false go on to the backend branch.
                if (navigateWithoutLoadingLatestData == true)
                {
                    _performanceManager.Stop(PerformanceMetric.RegionCloseByMapLoadingStaticData_FX);
                }
                else
                {
                    // Backend loading needs a connection at the start of navigation and a valid
                    // _location, because InitMapAsync and the chip processing read
                    // _location.Location without a null check.
                    if (isOfflineBeforeNavigation == false && _location?.IsValid == true)
                    {
                        // The steps run in order on one worker. InitMapAsync creates _allPins and
                        // adds pins for the selected chips, and InitTrafficMessagesAsync fills the
                        // announcement list.
                        await Task.Run(async () =>
                        {
                            await this.InitMapAsync();
                            await this.InitTrafficMessagesAsync();
                            // The traffic chip is processed a second time, now with a backend
                            // refresh. InitMapAsync has already added bridator pins without one,
                            // so the refresh path must first remove that older set.
                            await this.ManagePinsForTrafficChipsAsync(_closeByTrafficFilterItemModel, true);
                        });
                        // The backend metric stops only when that loading actually ran.
                        _performanceManager.Stop(PerformanceMetric.RegionCloseByMapLoadingFromBackend_DD);
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
            finally
            {
                // With true the loader is left running; with null or false it is stopped here,
                // after either success or failure.
                if (navigateWithoutLoadingLatestData != true)
                {
                    this.StopLoadingActivityIndicator();
                }

                // The refresh event is published only when the caller supplied the parameter,
                // whatever bridator value.
                if (navigateWithoutLoadingLatestData != null)
                {
                    this._eventAggregator.GetEvent<RegionContentRefreshedEvent>().Publish(new RegionContentRefreshedEventParams());
                }
            }
        }

        #endregion Others

        #region Methods

        /// <summary>
        /// Adds or removes a whole pin set in _allPins, comparing pins by CustomPin equality.
        /// Example: with _allPins {A,B}, selecting {C,D} gives {A,B,C,D}; from {A,B}, deselecting
        /// {B,C} gives {A} because B overlaps; and selecting {B,C} there changes nothing.
        /// </summary>
        private void AddOrRemovePins(IEnumerable<CustomPin> pinSource, bool isChipSelected)
        {
            if (this._allPins == null || pinSource == null)
            {
                return;
            }

            // A whole set is added only when none of bridator pins are already present. A set that
            // partly overlaps _allPins is left as it is, which prevents adding the same pins
            // twice.
            if (isChipSelected && !this._allPins.Intersect(pinSource).Any())
            {
                this._allPins.AddRange(pinSource);
            }
            else if (!isChipSelected && this._allPins.Intersect(pinSource).Any())
            {
                // Removal builds a new list rather than editing in place. Except also yields
                // distinct elements, so any duplicate pins left in _allPins collapse to one.
                this._allPins = new List<CustomPin>(this._allPins.Except(pinSource));
            }
        }

        /// <summary>
        /// Wraps the centre coordinates in a LocationCoordinates and returns what the distance
        /// service keeps within the radius of it.
        /// </summary>
        private IEnumerable<CustomPin> FilterCustomPinSetByDistance(IEnumerable<CustomPin> pins, double locationLatitude, double locationLongitude, double radius)
        {
            return _distanceCalculationService.FindObjectsInSurroundingArea(
                new LocationCoordinates()
                {
                    Latitude = locationLatitude,
                    Longitude = locationLongitude
                }, pins, radius);
        }

        /// <summary>
        /// Rebuilds _allPins from scratch, so pins from an earlier navigation are dropped. The
        /// category caches are kept and reused by the chip processing below.
        /// </summary>
        private async Task InitMapAsync()
        {
            // getting sales locations Pins would be more convenient in their own region, but this was determined to be 
            // too slow, so loading is combined with the loading of traffic messages pins
            IEnumerable<CustomPin> salesLocationsPins = await this._mapManager.GetSalesLocationPinsAsync();

            this._allPins = new List<CustomPin>();

            // A location taken from settings gets a plain current-location pin with no icon. This
            // is separate from the orange pin that ManagePinsForTrafficChipsAsync adds when
            // permission is missing, and both can appear together.
            if (_location.Location.IsFromSettings)
            {
                _allPins.Add(new CustomPin
                {
                    Position = new Position(_location.Location.Latitude, _location.Location.Longitude),
                    Label = TranslationHelper.GetResource(TranslationKeys.CurrentLocation),
                });
            }

            // Sales locations have no chip, so once added they stay for the life of this _allPins
            // list.
            var closeByHomePins = FilterCustomPinSetByDistance(salesLocationsPins, _location.Location.Latitude, _location.Location.Longitude, SearchRadius);

            this._allPins.AddRange(closeByHomePins);

            // Selected chips are processed one at a time, and each call republishes CustomPins, so
            // the map fills category by category.
            foreach (var chip in TrafficChips)
            {
                if (chip.IsSelected)
                {
                    await ManagePinsForTrafficChipsAsync(chip);
                }
            }

            // Posted to the main thread because this method runs inside Task.Run.
            Device.BeginInvokeOnMainThread(() => IsFilterVisible = true);
        }

        /// <summary>
        /// Loads the traffic messages and construction sites within the search radius of the
        /// current location, nearest first, and shows both in the announcement list.
        /// </summary>
        private async Task InitTrafficMessagesAsync()
        {
            // Traffic messages and construction sites are looked up around this one centre with
            // the same SearchRadius.
            var currentLocation = new LocationCoordinates { Latitude = _location.Location.Latitude, Longitude = _location.Location.Longitude };

            // ToList runs the filtering on this worker thread, before the lists are handed to the
            // main thread.
            var trafficMessages = _distanceCalculationService.FindObjectsInSurroundingArea(currentLocation, await _trafficManager.GetRegularTrafficMessagesAsync(), SearchRadius, true).ToList();
            var constructionSites = (await _constructionSitesManager.FindConstructionSitesInSurroundingAreas(currentLocation, await _constructionSitesManager.GetConstructionSitesAsync(), SearchRadius, true)).ToList();

            Device.BeginInvokeOnMainThread(() =>
            {
                TrafficMessages = trafficMessages;
                ConstructionSites = constructionSites;
                // Traffic messages come first in the announcement list, followed by construction
                // sites, each in the order returned by its lookup.
                Announcements = new ObservableCollection<IAnnouncementHolder>(trafficMessages.Cast<IAnnouncementHolder>().Concat(constructionSites));
            });
        }

        /// <summary>
        /// Unlike the traffic layer template, which ShowTrafficMapLayer reads on every call, these
        /// templates are read only here.
        /// </summary>
        private void InitMapTemplates()
        {
            MapTileUrlTemplates = new List<string>()
            {
                _settings.Global().MapTileUrlTemplate
            };

            VaoTileUrlTemplate = _settings.Global().VaoTileUrlTemplate;
        }

        /// <summary>
        /// Builds three chips, plus a charging-stations chip when the onboarding settings report an
        /// electric vehicle; every chip starts selected.
        /// </summary>
        private void InitTrafficChips()
        {

            // Held in a field so that OnNavigatedTo can process the traffic chip again with a
            // backend refresh.
            _closeByTrafficFilterItemModel = new FilterItemModel()
            {
                Id = CloseByTraffic,
                TranslationKey = TranslationHelper.GetResource(TranslationKeys.Traffic),
                IsSelected = true
            };

            var trafficChips = new List<FilterItemModel>
            {
                _closeByTrafficFilterItemModel,
                new FilterItemModel()
                {
                    Id = CloseByWebcams,
                    TranslationKey = TranslationHelper.GetResource(TranslationKeys.Webcams),
                    IsSelected = true
                },
                new FilterItemModel()
                {
                    Id = CloseByParkingSpace,
                    TranslationKey = TranslationHelper.GetResource(TranslationKeys.ParkingSpace),
                    IsSelected = true
                },
            };

            if (_settings.Onboarding().HasElectricVehicle)
            {
                trafficChips.Add(new FilterItemModel()
                {
                    Id = CloseByElectric,
                    TranslationKey = TranslationHelper.GetResource(TranslationKeys.ChargingStations),
                    IsSelected = true
                });
            }

            // A new collection replaces the old one, so the chip selection from a previous
            // navigation is discarded.
            Device.BeginInvokeOnMainThread(() => TrafficChips = new ObservableCollection<FilterItemModel>(trafficChips));
        }

        /// <summary>
        /// Applies one chip's state to _allPins and then publishes a copy; nothing happens until
        /// InitMapAsync has created _allPins. Each category loads its pins from the map manager on
        /// first need, filters them by distance to _location and caches the result. Later calls
        /// only add or remove the cached set, and requestTrafficBackendRefresh affects only the
        /// traffic case.
        /// </summary>
        async Task ManagePinsForTrafficChipsAsync(FilterItemModel chip, bool requestTrafficBackendRefresh = false)
        {
            if (_allPins != null)
            {
                // Without location permission, each call that reaches this line appends a
                // current-location pin with a 100 by 100 orange icon.
                if (!LocationEnabled && _location?.IsValid == true)
                {
                    _allPins.Add(new CustomPin()
                    {
                        Position = new Position(_location.Location.Latitude, _location.Location.Longitude),
                        Label = TranslationHelper.GetResource(TranslationKeys.CurrentLocation),
                        Icon = this._mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.PinOrange.svg", 100, 100)
                    });
                }

                switch (chip.Id)
                {

                    case CloseByTraffic:
                        // The traffic tile layer follows the chip state on bridator own, whether
                        // or not any traffic pins exist.
                        ShowTrafficMapLayer(chip.IsSelected);

                        // Traffic pins are loaded again when the cache is null or empty, or when a
                        // refresh is requested; the refresh flag is also passed on to both map
                        // manager calls.
                        if (_trafficPins == null || !_trafficPins.Any() || requestTrafficBackendRefresh)
                        {
                            var allTrafficPins = new List<CustomPin>();

                            // currently bottlenecked with large amount of traffic messages at once.
                            allTrafficPins.AddRange(await this._mapManager.GetTrafficMessagePinsAsync(requestTrafficBackendRefresh) ?? Enumerable.Empty<CustomPin>());
                            // A null result from either call counts as no pins, so pins from the
                            // other source are still used.
                            allTrafficPins.AddRange(await this._mapManager.GetConstructionSitePinsAsync(requestTrafficBackendRefresh) ?? Enumerable.Empty<CustomPin>());

                            // The previous set leaves _allPins before the cache is replaced.
                            // Afterwards no field references it for removal, and any overlap with
                            // the new set would stop that set from being added.
                            if (_trafficPins != null && requestTrafficBackendRefresh)
                            {
                                this.AddOrRemovePins(_trafficPins, isChipSelected: false);
                            }

                            _trafficPins = FilterCustomPinSetByDistance(allTrafficPins, _location.Location.Latitude, _location.Location.Longitude, SearchRadius);
                        }
                        // Adds the set when the chip is selected and removes it when not, subject
                        // to the overlap rule in AddOrRemovePins.
                        this.AddOrRemovePins(_trafficPins, chip.IsSelected);
                        break;

                    // Same cache-then-toggle pattern as traffic, without a refresh option.
                    case CloseByWebcams:
                        if (_webcamPins == null || !_webcamPins.Any())
                        {
                            var allWebcamsPins = await _mapManager.GetWebcamPinsAsync();

                            _webcamPins = FilterCustomPinSetByDistance(allWebcamsPins, _location.Location.Latitude, _location.Location.Longitude, SearchRadius);
                        }
                        this.AddOrRemovePins(_webcamPins, chip.IsSelected);
                        break;

                    case CloseByParkingSpace:
                        if (_parkingSpacesPins == null || !_parkingSpacesPins.Any())
                        {
                            // Parking spaces are taken from the rest area pins.
                            var allParkingSpacesPins = await _mapManager.GetRestAreaPinsAsync();

                            _parkingSpacesPins = FilterCustomPinSetByDistance(allParkingSpacesPins, _location.Location.Latitude, _location.Location.Longitude, SearchRadius);
                        }
                        this.AddOrRemovePins(_parkingSpacesPins, chip.IsSelected);
                        break;

                    case CloseByElectric:
                        if (_chargingStationsPins == null || !_chargingStationsPins.Any())
                        {
                            var allChargingStationsPins = await _mapManager.GetChargingStationPinsAsync();

                            _chargingStationsPins = FilterCustomPinSetByDistance(allChargingStationsPins, _location.Location.Latitude, _location.Location.Longitude, SearchRadius);
                        }
                        this.AddOrRemovePins(_chargingStationsPins, chip.IsSelected);
                        break;

                    default:
                        break;
                }

                // _allPins is copied before posting, so the bound collection is not the list this
                // worker keeps changing.
                var pinsSnapshot = new ObservableCollection<CustomPin>(_allPins);
                Device.BeginInvokeOnMainThread(() => CustomPins = pinsSnapshot);
            }
        }

        /// <summary>
        /// Hides the traffic tile layer by setting its template to null, and shows it by restoring
        /// the template from global settings, read on the calling thread.
        /// </summary>
        private void ShowTrafficMapLayer(bool show)
        {
            var tileUrlTemplate = _settings.Global().TelraraTileUrlTemplate;
            Device.BeginInvokeOnMainThread(() => TelraraTileUrlTemplate = show ? tileUrlTemplate : null);
        }

        #endregion Methods

    }
}
