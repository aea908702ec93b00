/*
 * Shows rest areas near the user's location as map pins and opens a details page when one is
 * tapped. Navigation to the page drives the flow: OnNavigatedTo reads an optional query and a
 * readiness flag, then checks the location permission and resolves the current location. After
 * that it loads rest areas from the cache and then from the rest-stations manager. The backend
 * results are filtered by the query, searched within a fixed radius of the location and cached
 * again. They are then turned into the bindable pin collection and a map diameter. Bound
 * properties raise change notifications only when their value actually changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.LocationService;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions.Navigation;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using ParkingInfoModel = BRIDATOR.FENREVO.Unterwegs.Common.Models.ParkingInfoModel;
using CustomPin = BRIDATOR.FENREVO.Unterwegs.Common.Models.CustomPin;
using Permissions = Xamarin.Essentials.Permissions;
using PermissionStatus = Xamarin.Essentials.PermissionStatus;

namespace BRIDATOR.FENREVO.Unterwegs.RestAreasModule.ViewModels
{
    [Description("Rest areas close by page")]
    public class RestAreasCloseByPageViewModel : RegionModelBase
    {
        /// <summary>
        /// Radius passed to the surrounding-area search. Only that search uses it; pins are built
        /// from the filtered list regardless of distance.
        /// </summary>
        private const int RestAreaSearchRadiusInMeter = 10000; // 10 kilometer

        private readonly IDistanceCalculationService _distanceCalculationService;
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly ILocationService _locationService;
        private readonly IPerformanceManager _performanceManager;
        private readonly IRestStationsManager _restStationsManager;
        private readonly ISearchEngine<ParkingInfoModel> _searchEngine;
        private readonly IPermissions _permissions;
        private readonly IMapDrawingService _mapDrawingService;
        /// <summary>
        /// Taken from the "QueryBuilder" navigation parameter on each navigation; null means the
        /// backend rest areas are used unfiltered.
        /// </summary>
        private QueryBuilder<ParkingInfoModel> _queryBuilder;
        /// <summary>
        /// Overwritten first by the cache load and then by the backend load, so after a full
        /// navigation it holds the backend list.
        /// </summary>
        private List<ParkingInfoModel> _restAreas;

        private bool _accessibilityButtons;
        private bool _isDataBeingLoaded;
        private bool _isLocationPermissionEnabled;
        private float _mapDiameter;
        private DelegateCommand<CustomPin> _pinClicked;
        private ObservableCollection<CustomPin> _pinsSource;
        /// <summary>
        /// Null until a valid location arrives; it gates both the map diameter calculation and the
        /// location pin.
        /// </summary>
        private Position? _position;

        public RestAreasCloseByPageViewModel(
            ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            ISettings settings,
            IDistanceCalculationService distanceCalculationService,
            ILocationService locationService,
            IRestStationsManager restStationsManager,
            LocalizationResourceManager localizationResourceManager,
            IPerformanceManager performanceManager,
            IPermissions permissions,
            IMapDrawingService mapDrawingService,
            ISearchEngine<ParkingInfoModel> searchEngine)
            : base(log, navigationService, matomoAnalytics, eventAggregator, settings)
        {
            _distanceCalculationService = distanceCalculationService;
            _locationService = locationService;
            _restStationsManager = restStationsManager;
            _performanceManager = performanceManager;
            _searchEngine = searchEngine;
            _localizationResourceManager = localizationResourceManager;
            _permissions = permissions;
            _mapDrawingService = mapDrawingService;

            // Read once at construction, so a later change to the onboarding setting is not
            // reflected until a new view model is created.
            AccessibilityButtons = _settings.Onboarding().UseAccessibilityButtons;
            IsDataBeingLoaded = false;

            // Only pins whose Model is a ParkingInfoModel navigate; the location pin built later
            // has no Model, so tapping it does nothing.
            PinClicked = new DelegateCommand<CustomPin>(
                async (pin) =>
                {
                    if (pin.Model is ParkingInfoModel parking)
                    {
                        _log.Debug("Selected {0} rest area", parking.Name);
                        // The details page gets the tapped rest area and this page's type as
                        // bridator origin; map navigation buttons are turned off there.
                        var parameters = new NavigationParameters
                            {
                            { "PointOfInterest", parking },
                            { "DisableMapNavigationButtons", true },
                            { "OriginPageType", GetType() }
                            };
                        await navigationService.NavigateAsync("RestAreaDetailsPage", parameters);
                    }
                });
        }

        /// <summary>
        /// Like the other bound properties below, the setter returns early on an equal value, which
        /// avoids redundant PropertyChanged events and binding updates.
        /// </summary>
        public bool AccessibilityButtons
        {
            get => _accessibilityButtons;
            set
            {
                if (_accessibilityButtons == value) return;
                _accessibilityButtons = value;
                OnPropertyChanged();
            }
        }

        public bool IsDataBeingLoaded
        {
            get => _isDataBeingLoaded;
            set
            {
                if (_isDataBeingLoaded == value) return;
                _isDataBeingLoaded = value;
                OnPropertyChanged();
            }
        }

        public bool IsLocationPermissionEnabled
        {
            get => _isLocationPermissionEnabled;
            set
            {
                if (_isLocationPermissionEnabled == value) return;
                _isLocationPermissionEnabled = value;
                OnPropertyChanged();
            }
        }

        public float MapDiameter
        {
            get => _mapDiameter;
            set
            {
                if (_mapDiameter == value) return;
                _mapDiameter = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand<CustomPin> PinClicked
        {
            get => _pinClicked;
            set
            {
                if (Equals(PinClicked, value)) return;
                _pinClicked = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<CustomPin> PinsSource
        {
            get => _pinsSource;
            set
            {
                if (Equals(PinsSource, value)) return;
                _pinsSource = value;
                OnPropertyChanged();
            }
        }

        public Position? Position
        {
            get => _position;
            set
            {
                if (Equals(Position, value)) return;
                _position = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Runs as async void, so everything is wrapped in try/finally. This keeps exceptions from
        /// escaping to the caller and always stops the loading indicator, including on the early
        /// return.
        /// </summary>
        public override async void OnNavigatedTo(INavigationContext navigationContext)
        {
            try
            {
                // The null-conditional chain makes a missing context or parameter set yield null
                // rather than throwing.
                _queryBuilder = navigationContext?.Parameters?.GetValue<QueryBuilder<ParkingInfoModel>>("QueryBuilder");

                // The chain makes this a bool?. For example, a null context gives null, which
                // leaves IsDataBeingLoaded false and skips all loading. Only an explicit false
                // marks data as still loading, and only true runs the loading steps.
                var dataInitialized = navigationContext?.Parameters?.GetValue<bool>("DataInitialized");
                IsDataBeingLoaded = dataInitialized == false;
                if (dataInitialized == true)
                {
                    var locationPermission = await _permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                    // Only a Granted status counts as enabled; Denied, Unknown and any other
                    // status all leave the flag false.
                    IsLocationPermissionEnabled = locationPermission == PermissionStatus.Granted;

                    var locationResult = await _locationService.GetCurrentLocationAsync();
                    // An invalid but non-null result still shows the edit-location snackbar and
                    // then continues, using the result's coordinates below. Only a null result
                    // stops here.
                    if (locationResult == null || locationResult.IsValid == false)
                    {
                        HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.NoLocationDefinedLabel), _localizationResourceManager.GetValue((TranslationKeys.EditLocation)), () => EditLocationCommand?.Execute(null));
                        if (locationResult == null) return;
                    }

                    // When the inner location is not valid, Position keeps whatever value it
                    // already had.
                    if (locationResult.Location.IsValid)
                    {
                        Position = new Position(locationResult.Location.Latitude, locationResult.Location.Longitude);
                    }

                    // The cache is read before the backend so that data already cached under this
                    // page's key is in place while the slower backend call runs.
                    await StartLoadingActivityIndicator();
                    await InitializeCloseByRestAreasAsyncFromCache();
                    await InitializeCloseByRestAreasAsync(locationResult);
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
            finally
            {
                StopLoadingActivityIndicator();
            }
        }

        /// <summary>
        /// Returns null after logging when the manager throws, so the caller receives a null
        /// sequence instead of an exception.
        /// </summary>
        private async Task<IEnumerable<ParkingInfoModel>> GetRestAreaInformationAsync()
        {
            try
            {
                var result = await _restStationsManager.GetRestStationsWithTruckInfosAsync();
                return result;
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
                return default;
            }
        }

        private async Task InitializeCloseByRestAreasAsync(LocationServiceResult location)
        {
            try
            {
                // This metric is stopped only at the end of the method, after the empty-result
                // check.
                _performanceManager.Start(PerformanceMetric.RestAreasCloseByPageLoadingFromBackend_DD);

                var restAreas = await GetRestAreaInformationAsync();

                // Filtering happens before the distance search, so the radius applies only to rest
                // areas that match the query.
                var filteredModels = _queryBuilder == null ? restAreas : _searchEngine.Execute(_queryBuilder, restAreas);

                // Times only the distance search, separately from the overall backend-loading
                // metric.
                _performanceManager.Start(PerformanceMetric.DistanceCalculationRestAreas_OD);
                var surroundingAreaModels = _distanceCalculationService.FindObjectsInSurroundingArea(
                    new LocationCoordinates()
                    {
                        Latitude = location.Location.Latitude,
                        Longitude = location.Location.Longitude
                    },
                    filteredModels, RestAreaSearchRadiusInMeter);
                _performanceManager.Stop(PerformanceMetric.DistanceCalculationRestAreas_OD);

                if (Position != null)
                {
                    // The diameter is measured from Position to the first surrounding model. When
                    // nothing lies within the radius, FirstOrDefault passes null and a null
                    // diameter falls back to 10 km.
                    var diameter = _distanceCalculationService.CalculateMapDiameterKm(new LocationCoordinates()
                    {
                        Latitude = Position.Value.Latitude,
                        Longitude = Position.Value.Longitude
                    }, surroundingAreaModels?.FirstOrDefault());
                    MapDiameter = (float)(diameter ?? 10);
                }

                // Stored under the class name, the same key
                // InitializeCloseByRestAreasAsyncFromCache reads from, so the next navigation
                // finds these models in the cache.
                _restStationsManager.StoreParkingInfoInCache(filteredModels, nameof(RestAreasCloseByPageViewModel));
                
                _restAreas = filteredModels.ToList();

                var pins = new List<CustomPin>();

                // A location marker is added only when the user has not granted location
                // permission and the position came from settings. With permission, the map
                // presumably shows the device location itself. The orange SVG is rendered to a
                // 100×100 PNG for the pin icon.
                if (Position is not null && !IsLocationPermissionEnabled && location.Location.IsFromSettings)
                {
                    var locationPin = new CustomPin()
                    {
                        Type = PinType.Place,
                        Label = "Location",
                        Position = new Position(Position.Value.Latitude, Position.Value.Longitude),
                        Icon = _mapDrawingService.SvgToPngToByteArray(
                            "BRIDATOR.FENREVO.Unterwegs.Common.Resources.PinOrange.svg", 100, 100)
                    };
                    pins.Add(locationPin);
                }

                // Pins cover every filtered rest area, not only those inside the search radius. A
                // new collection is assigned so the bound map receives a single property change
                // instead of many item events.
                pins.AddRange(RestAreasToPins(filteredModels));
                PinsSource = new ObservableCollection<CustomPin>(pins);
                
                // When no rest area lies within the radius, the pins are still published, but a
                // snackbar explains the empty area. The early return means the backend metric is
                // stopped only when at least one rest area is close by.
                if (surroundingAreaModels.IsEmptyOrNull() == true)
                {
                    HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.NoRestAreasAvailable));
                    return;
                }

                _performanceManager.Stop(PerformanceMetric.RestAreasCloseByPageLoadingFromBackend_DD);
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }

        private async Task InitializeCloseByRestAreasAsyncFromCache()
        {
            try
            {
                // Started with a per-object result handler, and stopped only when the cache
                // returned at least one model, with that model count. An empty cache leaves the
                // metric running.
                _performanceManager.StartMetricWithTimePerObjectsResultHandler(
                    PerformanceMetric.RestAreasCloseByPageLoadingFromCache_OD);
                var filteredModels = await _restStationsManager.GetRestStationsFromCacheAsync(nameof(RestAreasCloseByPageViewModel));

                // A null or empty cache leaves _restAreas untouched, so the backend load that
                // follows supplies the data.
                if (filteredModels != null && filteredModels.Any())
                {
                    _restAreas = filteredModels.ToList();
                    _performanceManager.StopMetricWithTimePerObjectsResultHandler(
                        PerformanceMetric.RestAreasCloseByPageLoadingFromCache_OD, filteredModels.Count(), true);
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Labels every pin "Rest area" and keeps the model on the pin so the tap handler can open
        /// bridator details.
        /// </summary>
        private IEnumerable<CustomPin> RestAreasToPins(IEnumerable<ParkingInfoModel> restAreas)
        {
            var pins = new List<CustomPin>();
            // Each rest area yields exactly one pin, placed at its own latitude and longitude.
            foreach (var restArea in restAreas)
            {
                var pin = new CustomPin()
                {
                    Position = new Position(restArea.Latitude, restArea.Longitude),
                    Label = "Rest area",
                    Model = restArea
                };
                pins.Add(pin);
            }

            return pins;
        }

        /// <summary>
        /// Runs the inherited edit-location command with no parameter, and does nothing when that
        /// command is null.
        /// </summary>
        private void EditLocation()
        {
            EditLocationCommand?.Execute(null);
        }
    }
}
