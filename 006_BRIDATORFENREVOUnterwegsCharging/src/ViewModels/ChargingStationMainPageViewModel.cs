/*
 * Drives a map page of charging stations: it resolves a location, loads stations, applies the
 * user's connector, power and amenity filters, and publishes map pins through PinsSource. Every
 * reload goes through UpdateChargingStationsAsync. It fixes _location and Position, optionally
 * shows cached pins first, and then runs the filtered load in InitCloseByChargingStationsAsync.
 * _location and _queryBuilder are shared state read by each reload: the search box, navigation
 * parameters and the clear command write _location, while ExecuteSearch rebuilds _queryBuilder.
 * OnAppearing and OnDisappearing pair a subscription to the application-initialized event, which
 * reloads once when charging-station initialization has finished.
 */
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Performance;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using Prism.Commands;
using Prism.Common;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace BRIDATOR.FENREVO.Unterwegs.ChargingStationModule.ViewModels
{
    [Description("Charging stations")]
    public class ChargingStationMainPageViewModel : ViewModelBase
    {
        #region Commands
        public ICommand CancelFilterCommand { get; set; }

        public ICommand ClearSearchBoxCommand { get; set; }

        public ICommand ConfirmFilterCommand { get; set; }

        public ICommand OpenFilterCommand { get; set; }

        public ICommand SearchBoxCommand { get; set; }

        #endregion Commands

        #region Properties

        public DelegateCommand<MenuNavigationModel> FilterCommand { get; set; }

        public ObservableCollection<FilterItemModel> FilterItems { get; set; }

        public bool IsFilterVisible { get; set; }

        public float MapDiameter { get; set; }

        public DelegateCommand<CustomPin> PinClicked { get; set; }

        public ObservableCollection<CustomPin> PinsSource { get; set; }

        public Position? Position { get; set; }

        public string SearchAddress { get; set; }

        public bool AccessibilityButtons { get; set; }

        public bool IsLocationPermissionEnabled { get; set; }

        public bool IsDataBeingLoaded { get; set; }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Most services go straight to the base class; the rest are kept for location lookup,
        /// loading, filtering and pin drawing. The constructor performs no I/O, because the first
        /// data load happens in OnNavigatedTo or in the initialized-event handler.
        /// </summary>
        public ChargingStationMainPageViewModel(ILoggerProxy log, INavigationServiceProxy navigationService, IMatomoAnalyticsDecorator matomoAnalytics, IEventAggregator eventAggregator, LocalizationResourceManager localizationResourceManager, IRegionManager regionManager, IThemeService themeService, ILocationService locationService, IAccessibilityService accessibilityService, IBootstrapper bootstrapper, IPerformanceManager performanceManager, ISettings settings, IPermissions permissions, IEChargingStationManager chargingStationManager, IMapDrawingService mapDrawingService, IDistanceCalculationService distanceCalculationService)
            : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, regionManager, accessibilityService, settings)
        {
            _localizationResourceManager = localizationResourceManager;
            _locationService = locationService;
            _bootstrapper = bootstrapper;
            _performanceManager = performanceManager;
            _chargingStationManager = chargingStationManager;
            _permissions = permissions;
            _mapDrawingService = mapDrawingService;
            _distanceCalculationService = distanceCalculationService;
            AccessibilityButtons = _settings.Onboarding().UseAccessibilityButtons;
            // The loading flag starts true when the bootstrapper has not yet initialized charging
            // stations, and the initialized-event handler in OnAppearing clears it later.
            IsDataBeingLoaded = !_bootstrapper.AppInitState.ChargingStationsInitialized;
            IsFilterButtonVisible = true;
            OpenFilterCommand = new DelegateCommand(OpenFilter);
            ConfirmFilterCommand = new DelegateCommand(ExecuteSearch);
            // Cancelling only hides the sheet and leaves _queryBuilder unchanged, so the map keeps
            // the filters from the last confirmed search.
            CancelFilterCommand = new DelegateCommand(() => IsBottomSheetVisible = false);

            // Only pins whose Model is a charging station open the details page. The orange
            // location pin built in InitCloseByChargingStationsAsync has no Model, so tapping it
            // does nothing.
            PinClicked = new DelegateCommand<CustomPin>(async pin =>
            {
                try
                {
                    if (pin.Model is EChargingStationModel model)
                    {
                        await NavigationService.NavigateAsync("ChargingStationDetailsPage", new NavigationParameters
                        {
                            { "PointOfInterest", model },
                            { "OriginPageType", this.GetType() },
                            { "DisableMapNavigationButtons", true }
                        });
                    }
                }
                catch (Exception e)
                {
                    _log.Error(e.Message, e);
                }
            });

            ClearSearchBoxCommand = new DelegateCommand(async () =>
            {
                try
                {
                    // Clearing _location makes UpdateChargingStationsAsync check permission and
                    // query the current device location again, instead of reusing the typed
                    // address. The cache is not loaded on this path.
                    _location = null;
                    await UpdateChargingStationsAsync();
                }
                catch (Exception e)
                {
                    _log.Error(e.Message, e);
                }
            });

            SearchBoxCommand = new DelegateCommand(async () =>
            {
                try
                {
                    // The current _location is passed to the address page, and OnNavigatedTo reads
                    // a parameter under the same "Location" key.
                    await NavigationService.NavigateAsync("AddressSelectionPage", new NavigationParameters
                    {
                        { "Location", _location },
                        { "Title", _localizationResourceManager.GetValue(TranslationKeys.ChargingStation) }
                    });
                }
                catch (Exception e)
                {
                    _log.Error(e.Message, e);
                }
            });

            InitFilterList();
        }

        #endregion Constructor

        #region Fields
        /// <summary>
        /// The radius is passed as-is to GetClosestEChargingStationsAsync, and that result decides
        /// the map diameter and the empty-result snackbar.
        /// </summary>
        private const int ChargingStationSearchRadiusInMeter = 10000;
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly ILocationService _locationService;
        private readonly IBootstrapper _bootstrapper;
        private readonly IPerformanceManager _performanceManager;
        private readonly IEChargingStationManager _chargingStationManager;
        private readonly IPermissions _permissions;
        private readonly IMapDrawingService _mapDrawingService;
        private readonly IDistanceCalculationService _distanceCalculationService;
        /// <summary>
        /// Prefix for embedded resource names; file names such as "PinOrange.svg" are appended to
        /// it.
        /// </summary>
        private readonly string _picPath = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.";
        /// <summary>
        /// The token is set in OnAppearing and used in OnDisappearing, so each appearance gets its
        /// own subscription that is removed again when the page disappears.
        /// </summary>
        private SubscriptionToken _bootstrapperInitializedEventToken;
        /// <summary>
        /// Stays null until the first confirmed filter, and that null is passed to the manager's
        /// closest-station lookup and to its search.
        /// </summary>
        private QueryBuilder<EChargingStationModel> _queryBuilder;
        private List<EChargingStationModel> _chargingStations;
        /// <summary>
        /// The location that every reload uses. When it is null, the next update resolves the
        /// device location.
        /// </summary>
        private LocationModel _location;
        /// <summary>
        /// Once set, this flag stays true for the life of the view model, so later initialized
        /// events do not reload again.
        /// </summary>
        private bool _wasInitializationEventTriggered;
        #endregion Fields

        #region Overrides

        /// <summary>
        /// Subscribes with an async lambda, so the handler runs its reload without holding up the
        /// event publisher's call.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();

            _bootstrapperInitializedEventToken = _eventAggregator.GetEvent<ApplicationInitializedEvent>().Subscribe(async _ =>
            {
                try
                {
                    // The handler reacts only when charging stations are reported initialized, and
                    // only the first time, because other initialization events may arrive before
                    // that.
                    if (_bootstrapper.AppInitState.ChargingStationsInitialized && !_wasInitializationEventTriggered)
                    {
                        _wasInitializationEventTriggered = true;
                        // The flag is bound UI state, so it is set on the main thread. Because the
                        // check above already passed, this sets it to false.
                        Device.BeginInvokeOnMainThread(() => { IsDataBeingLoaded = !_bootstrapper.AppInitState.ChargingStationsInitialized; });
                        await StartLoadingActivityIndicator();
                        await UpdateChargingStationsAsync(true);
                    }
                }
                catch (Exception ex)
                {
                    _log.Error(ex.Message, ex);
                }
                finally
                {
                    // This runs even when the guard skipped the reload, so every initialization
                    // event ends by stopping the activity indicator.
                    StopLoadingActivityIndicator();
                }
            });
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            _eventAggregator.GetEvent<ApplicationInitializedEvent>().Unsubscribe(_bootstrapperInitializedEventToken);
        }

        /// <summary>
        /// async void is required by the override. The try/finally keeps errors from escaping and
        /// always stops the indicator.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);

                var location = parameters?.GetValue<LocationModel>("Location");
                // A location is taken only if it has a non-blank address. Otherwise the previous
                // _location is kept, and with no earlier location the device location is resolved.
                if (!string.IsNullOrWhiteSpace(location?.Address))
                {
                    _location = location;
                }

                await StartLoadingActivityIndicator();
                // Passing true shows cached pins first, and then the filtered load replaces them.
                await UpdateChargingStationsAsync(true);
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
            finally
            {
                StopLoadingActivityIndicator();
            }
        }

        #endregion Overrides

        #region Private methods

        /// <summary>
        /// Returns an empty list for null or empty input, so callers can AddRange or wrap the
        /// result without checks. Each station becomes one pin at its latitude and longitude, with
        /// the model attached for PinClicked.
        /// </summary>
        private List<CustomPin> ChargingStationsToPins(IEnumerable<EChargingStationModel> models)
        {
            var customPinList = new List<CustomPin>();
            if (models == null || !models.Any())
            {
                return customPinList;
            }

            foreach (var model in models)
            {
                var pin = new CustomPin
                {
                    Position = new Position(model.Latitude, model.Longitude),
                    Label = "EChargingStation",
                    Model = model
                };
                customPinList.Add(pin);
            }

            return customPinList;
        }

        /// <summary>
        /// Bound to ConfirmFilterCommand. The query is rebuilt from scratch on each confirm, so it
        /// always matches the current selection and nothing remains from earlier confirms.
        /// </summary>
        private async void ExecuteSearch()
        {
            try
            {
                await StartLoadingActivityIndicator();
                _queryBuilder = new QueryBuilder<EChargingStationModel>();
                // The flag becomes true as soon as any item is selected, including an item that
                // falls to the default case and adds no condition.
                IsFilterSet = false;
                // Each condition is keyed by the item's TranslationKey, which is the same key
                // passed to Remove for unselected items.
                foreach (var item in FilterItems)
                {
                    if (item.IsSelected)
                    {
                        IsFilterSet = true;
                        switch (item.TranslationKey)
                        {
                            // Example: with Type2 and ChargerPower22Plus both selected, the Any
                            // clauses are tested separately, so one station may pass with a
                            // type-two point at 11 kWh plus a different point at 22 kWh.
                            case nameof(TranslationKeys.Type2):
                                // A station matches when any of bridator charging points carries one of
                                // these connector codes (substring match). Conditions from
                                // different selected items are combined with And.
                                _queryBuilder.And(item.TranslationKey, (model) => model.ChargingPoints.Any(charger => charger.ConnectorType.Contains("CTYPE2") || charger.ConnectorType.Contains("STYPE2")));
                                break;
                            case nameof(TranslationKeys.CCS_Type2):
                                _queryBuilder.And(item.TranslationKey, (model) => model.ChargingPoints.Any(charger => charger.ConnectorType.Contains("CCCS2")));
                                break;
                            case nameof(TranslationKeys.CHAdeMO):
                                _queryBuilder.And(item.TranslationKey, (model) => model.ChargingPoints.Any(charger => charger.ConnectorType.Contains("CG105")));
                                break;
                            case nameof(TranslationKeys.Schuko):
                                _queryBuilder.And(item.TranslationKey, (model) => model.ChargingPoints.Any(charger => charger.ConnectorType.Contains("SCEE-7-8")));
                                break;
                            // The thresholds are inclusive: a point with CapacityKwh of 22
                            // satisfies the 11 and 22 filters but not the 50 filter.
                            case nameof(TranslationKeys.ChargerPower11Plus):
                                _queryBuilder.And(item.TranslationKey, (model) => model.ChargingPoints.Any(charger => charger.CapacityKwh >= 11));
                                break;
                            case nameof(TranslationKeys.ChargerPower22Plus):
                                _queryBuilder.And(item.TranslationKey, (model) => model.ChargingPoints.Any(charger => charger.CapacityKwh >= 22));
                                break;
                            case nameof(TranslationKeys.ChargerPower50Plus):
                                _queryBuilder.And(item.TranslationKey, (model) => model.ChargingPoints.Any(charger => charger.CapacityKwh >= 50));
                                break;
                            case nameof(TranslationKeys.RenewableEnergy):
                                _queryBuilder.And(item.TranslationKey, (model) => model.GreenEnergy);
                                break;
                            case nameof(TranslationKeys.FreeParking):
                                _queryBuilder.And(item.TranslationKey, (model) => model.FreeParking);
                                break;

                            default:
                                break;
                        }
                    }
                    else
                    {
                        _queryBuilder.Remove(item.TranslationKey);
                    }
                }

                // The sheet is closed before the reload, so the map, not the filter sheet, is on
                // screen while the stations refresh.
                IsBottomSheetVisible = false;

                // No cache flag is passed, so only the filtered load runs and unfiltered cached
                // pins are not shown first.
                await UpdateChargingStationsAsync();
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
            finally
            {
                StopLoadingActivityIndicator();
            }
        }

        /// <summary>
        /// Runs on a worker thread from UpdateChargingStationsAsync, so every property change the
        /// view observes is sent through the main thread. Any exception is logged and swallowed, so
        /// a failed load leaves the previous pins on the map.
        /// </summary>
        private async Task InitCloseByChargingStationsAsync(LocationModel location)
        {
            try
            {
                // The null key reads the full station set, which is then saved under this view
                // model's name. InitCloseByChargingStationsFromCache reads that entry on the next
                // cached load.
                var allChargers = await _chargingStationManager.GetEChargingStationsFromCacheAsync(null);
                _chargingStations = allChargers.ToList();
                _chargingStationManager.StoreEChargingStationInCache(allChargers, nameof(ChargingStationMainPageViewModel));

                // The radius search only drives the map diameter and the no-stations snackbar, and
                // the pins come from the search below.
                var closestChargers = await _chargingStationManager.GetClosestEChargingStationsAsync(location,
                    ChargingStationSearchRadiusInMeter, _queryBuilder);

                if (Position != null)
                {
                    // The diameter is computed from Position and the first nearby station. If the
                    // service returns null, it falls back to 10, and when Position is null the
                    // previous value is kept.
                    MapDiameter =
                        (float)(_distanceCalculationService.CalculateMapDiameterKm(new LocationCoordinates
                            {
                                Latitude = Position.Value.Latitude,
                                Longitude = Position.Value.Longitude
                            },
                            closestChargers?.FirstOrDefault()) ?? 10);
                }

                var pins = new List<CustomPin>();
                // The orange marker for the user's position appears only when the location came
                // from settings and location permission is not granted.
                if (Position != null && !IsLocationPermissionEnabled && location.IsFromSettings)
                {
                    pins.Add(new CustomPin()
                    {
                        Type = PinType.Place,
                        Label = "Location",
                        Position = new Position(Position.Value.Latitude, Position.Value.Longitude),
                        Icon = _mapDrawingService.SvgToPngToByteArray(_picPath + "PinOrange.svg", 100, 100)
                    });
                }
                // Pins come from the full cached set filtered by _queryBuilder, not from the
                // radius result, so matching stations outside the radius are still drawn.
                var closestChargingStations = _chargingStationManager.ExecuteSearch(allChargers, _queryBuilder);
                pins.AddRange(ChargingStationsToPins(closestChargingStations));
                // A new collection is assigned, not changed in place, so the map gets one
                // replacement for the pins shown before.
                await Device.InvokeOnMainThreadAsync(() => PinsSource = new ObservableCollection<CustomPin>(pins));
                // The snackbar depends on the radius result, so it can appear even when filtered
                // stations farther away were drawn.
                if (closestChargers.IsEmptyOrNull())
                {
                    await Device.InvokeOnMainThreadAsync(() =>
                        this.HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.NoChargingStationsAvailable)));
                }
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Shows the stations stored under this view model's name without applying any filter. When
        /// the entry is empty or missing, PinsSource is left as it is.
        /// </summary>
        private async Task InitCloseByChargingStationsFromCache()
        {
            try
            {
                var chargers = await _chargingStationManager.GetEChargingStationsFromCacheAsync(nameof(ChargingStationMainPageViewModel));
                if (chargers != null && chargers.Any())
                {
                    _chargingStations = chargers.ToList();
                    var pins = ChargingStationsToPins(chargers);
                    await Device.InvokeOnMainThreadAsync(() => PinsSource = new ObservableCollection<CustomPin>(pins));
                }
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }

        private void InitFilterList()
        {
            // Connector items have no SelectionGroup, while the three power items share one. The
            // two "Other" items carry their own icon resources.
            FilterItems = new ObservableCollection<FilterItemModel>
            {
                new FilterItemModel { TranslationKey = TranslationKeys.Type2, Category = TranslationKeys.FacilityConnectorType },
                new FilterItemModel { TranslationKey = TranslationKeys.CCS_Type2, Category = TranslationKeys.FacilityConnectorType },
                new FilterItemModel { TranslationKey = TranslationKeys.CHAdeMO, Category = TranslationKeys.FacilityConnectorType },
                new FilterItemModel { TranslationKey = TranslationKeys.Schuko, Category = TranslationKeys.FacilityConnectorType },
                new FilterItemModel { TranslationKey = TranslationKeys.ChargerPower11Plus, Category = TranslationKeys.ChargingPower, SelectionGroup = TranslationKeys.ChargingPower },
                new FilterItemModel { TranslationKey = TranslationKeys.ChargerPower22Plus, Category = TranslationKeys.ChargingPower, SelectionGroup = TranslationKeys.ChargingPower },
                new FilterItemModel { TranslationKey = TranslationKeys.ChargerPower50Plus, Category = TranslationKeys.ChargingPower, SelectionGroup = TranslationKeys.ChargingPower },
                new FilterItemModel { TranslationKey = TranslationKeys.FreeParking, Category = TranslationKeys.Other, Icon = $"{_picPath}Parken.svg", OldColor = "#48535E" },
                new FilterItemModel { TranslationKey = TranslationKeys.RenewableEnergy, Category = TranslationKeys.Other, Icon = $"{_picPath}green_energy.svg" }
            };
        }

        /// <summary>
        /// Both flags are set, so the filter content and the bottom sheet appear together. Confirm
        /// and Cancel only hide the sheet.
        /// </summary>
        private void OpenFilter()
        {
            IsFilterVisible = true;
            IsBottomSheetVisible = true;
        }

        /// <summary>
        /// Steps are ordered: resolve the location, update the search text and Position, then load.
        /// Both loads read Position and _location, so these must be set before them.
        /// </summary>
        private async Task UpdateChargingStationsAsync(bool loadFromCache = false)
        {
            if (_location == null)
            {
                // Permission is checked only when a location must be resolved, and
                // InitCloseByChargingStationsAsync reuses the stored result to decide on the
                // orange marker.
                var permissionStatus = await _permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                IsLocationPermissionEnabled = permissionStatus == PermissionStatus.Granted;
                var locationResult = await _locationService.GetCurrentLocationAsync(true, true);
                // An invalid result only shows a snackbar. _location is still assigned, and bridator
                // IsValid check below leaves Position unchanged.
                if (!locationResult.IsValid)
                {
                    this.HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys
                            .NoLocationDefinedLabel),
                        _localizationResourceManager.GetValue(TranslationKeys.EditLocation),
                        () => { base.EditLocationCommand?.Execute(null); });
                }

                _location = locationResult.Location;
            }

            // Example: a location chosen with an address shows that address in the search box,
            // while a device fix without an address shows the localized current-location label.
            if (_location.IsValidWithAddress)
            {
                SearchAddress = _location.Address;
            }
            else
            {
                SearchAddress = _localizationResourceManager.GetValue(TranslationKeys.CurrentLocationLabel);
            }

            if (_location.IsValid)
            {
                Position = new Position(_location.Latitude, _location.Longitude);
            }

            // The metric covers both the cached load and the filtered load, and each of them
            // catches its own exceptions so that Stop is reached.
            _performanceManager.Start(PerformanceMetric.ChargingStationsMainPageLoading_FX);
            // The cached load finishes before the filtered one starts, so its pins never overwrite
            // the filtered result.
            if (loadFromCache)
            {
                await Task.Run(InitCloseByChargingStationsFromCache);
            }
            // The filtered load runs off the UI thread. Bridator UI updates are marshalled back inside
            // InitCloseByChargingStationsAsync.
            await Task.Run(async () => { await InitCloseByChargingStationsAsync(_location); });

            _performanceManager.Stop(PerformanceMetric.ChargingStationsMainPageLoading_FX);
        }

        #endregion Private methods
    }
}
