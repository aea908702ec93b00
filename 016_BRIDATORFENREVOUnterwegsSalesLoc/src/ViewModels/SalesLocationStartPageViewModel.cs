/*
 * Drives the sales-location map screen: it resolves a location, queries sales locations through
 * ISalesLocationsFilter with a product and border filter, and shows them as map pins. Both
 * navigating to the page and a one-time ApplicationInitializedEvent run UpdateSalesLocationsAsync.
 * That method first sets _location and Position, can show cached pins, then runs two filtered
 * queries to rebuild PinsSource, size the map and warn when nothing is near. The filter sheet
 * edits FilterItems, and BuildQuery turns the selected items into _queryBuilder, which each later
 * query reuses. Commands, lifecycle callbacks and loaders all read and overwrite the shared fields
 * _location, _queryBuilder and _salesLocations.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.Interfaces;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.ViewModels
{
    /// <summary>
    /// Holds the map, filter-sheet and search-box state for the page. OnAppearing must run before
    /// OnDisappearing, so the subscription token exists when it is removed.
    /// </summary>
    [System.ComponentModel.Description("Sales location page")]
    public class SalesLocationStartPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Fixed radius for the close-by query. With 10000, the missing-locations warning appears
        /// only when no result lies within 10 km of the location.
        /// </summary>
        private const int SalesLocationsSearchRadiusInMeter = 10000;
        private readonly IBootstrapper _bootstrapper;
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly ILocationService _locationService;
        private readonly ISalesLocationsFilter _salesLocationFilter;
        private readonly IDistanceCalculationService _distanceCalculationService;
        private readonly IPermissions _permissions;
        private readonly IMapDrawingService _mapDrawingService;
        /// <summary>
        /// Set in OnAppearing and handed to Unsubscribe in OnDisappearing.
        /// </summary>
        private SubscriptionToken _bootstrapperInitializedEventToken;
        /// <summary>
        /// Prefix joined to SVG file names to build the icon paths used by filter items and the
        /// user pin.
        /// </summary>
        private readonly string _picPath = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.";
        /// <summary>
        /// Stays null until BuildQuery runs, which happens on a pre-applied filter or a confirmed
        /// filter sheet. Until then the null builder is passed to the filter queries as it is.
        /// </summary>
        private QueryBuilder<SalesLocationModel> _queryBuilder;
        /// <summary>
        /// Never reset, so the initialization event loads data at most once per view model
        /// instance, even if the page appears several times.
        /// </summary>
        private bool _wasInitializationEventTriggered;
        /// <summary>
        /// Last result list shown as pins. Each cache load or close-by load replaces it as a whole.
        /// </summary>
        private List<SalesLocationModel> _salesLocations;
        /// <summary>
        /// Null means the location must be resolved again: UpdateSalesLocationsAsync then asks the
        /// location service. It is set from a navigation parameter or that service, and the
        /// clear-search command sets it back to null.
        /// </summary>
        private LocationModel _location;

        /// <summary>
        /// Maps each border filter's translation key to the string looked up in
        /// SalesLocationModel.BorderRegions. Each border case in BuildQuery indexes this dictionary
        /// inside its predicate. A border filter added without an entry here throws
        /// KeyNotFoundException only when the query is evaluated.
        /// </summary>
        private readonly Dictionary<string, string> _borderIdentifierMapping = new Dictionary<string, string>()
        {
            { TranslationKeys.SalesLocationFilterArnoldstein, "308" },
            { TranslationKeys.SalesLocationFilterBrenner, "303" },
            { TranslationKeys.SalesLocationFilterKiefersfelden, "302" },
            { TranslationKeys.SalesLocationFilterNickelsdorf, "305" },
            { TranslationKeys.SalesLocationFilterSpielfeld, "309" },
            { TranslationKeys.SalesLocationFilterSuben, "304" },
            { TranslationKeys.SalesLocationFilterKittsee, "306" },
            { TranslationKeys.SalesLocationFilterHoerbranz, "307" }
        };

        /// <summary>
        /// Only wires dependencies, initial flags and commands. No data is loaded until
        /// OnNavigatedTo or the initialization event.
        /// </summary>
        public SalesLocationStartPageViewModel(
            ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            LocalizationResourceManager localizationResourceManager,
            IThemeService themeService,
            IAccessibilityService accessibilityService,
            IBootstrapper bootstrapper,
            ISettings settings,
            ILocationService locationService,
            IPermissions permissions,
            IMapDrawingService mapDrawingService,
            ISalesLocationsFilter salesLocationsFilter,
            IDistanceCalculationService distanceCalculationService) : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings)
        {
            _localizationResourceManager = localizationResourceManager;
            _locationService = locationService;
            _bootstrapper = bootstrapper;
            _salesLocationFilter = salesLocationsFilter;
            _permissions = permissions;
            _mapDrawingService = mapDrawingService;
            _distanceCalculationService = distanceCalculationService;

            IsFilterButtonVisible = true;
            Title = localizationResourceManager.GetValue(TranslationKeys.SalesLocations);
            AccessibilityButtons = _settings.Onboarding().UseAccessibilityButtons;
            // Shows the loading state until the bootstrapper reports that sales locations are
            // initialized; the initialization event handler later clears it.
            IsDataBeingLoaded = !_bootstrapper.AppInitState.SalesLocationsInitialized;

            OpenFilterCommand = new DelegateCommand(OpenFilter);
            ConfirmFilterCommand = new DelegateCommand(ExecuteSearch);
            // Closing the sheet without confirming leaves the FilterItems selections in place but
            // does not rebuild _queryBuilder. The pins keep the previous filter until the next
            // confirm.
            CancelFilterCommand = new DelegateCommand(() =>
            {
                IsBottomSheetVisible = false;
            });

            // Only pins that carry a SalesLocationModel open the details page. The user-location
            // pin is built without a Model, so tapping it does nothing. The details page receives
            // the model, a flag that disables map navigation, and this type as its origin.
            PinClicked = new DelegateCommand<CustomPin>(async (pin) =>
            {
                try
                {
                    if (pin.Model is SalesLocationModel model)
                    {
                        await NavigationService.NavigateAsync("SalesLocationDetailsPage", new NavigationParameters
                        {
                            { "PointOfInterest", model },
                            { "DisableMapNavigationButtons", true },
                            { "OriginPageType", GetType() }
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
                    // Clearing _location makes UpdateSalesLocationsAsync check permission and ask
                    // the location service again, instead of keeping the searched address.
                    _location = null;
                    await UpdateSalesLocationsAsync();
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
                    // Passes the current location and the page title to the address picker.
                    // OnNavigatedTo reads a "Location" parameter and adopts it only when it has a
                    // non-blank address.
                    await NavigationService.NavigateAsync("AddressSelectionPage", new NavigationParameters
                    {
                        { "Location", _location },
                        { "Title", Title }
                    });
                }
                catch (Exception e)
                {
                    _log.Error(e.Message, e);
                }
            });

            // Builds the default filter list with nothing selected, so FilterItems is not null
            // once the constructor returns.
            InitFilterList();
        }

        public bool AccessibilityButtons { get; set; }
        public ICommand CancelFilterCommand { get; set; }
        public ICommand ClearSearchBoxCommand { get; set; }
        public ICommand ConfirmFilterCommand { get; set; }
        public DelegateCommand<MenuNavigationModel> FilterCommand { get; set; }
        public ObservableCollection<FilterItemModel> FilterItems { get; set; }
        public bool IsDataBeingLoaded { get; set; }
        public bool IsFilterVisible { get; set; }
        /// <summary>
        /// Reflects whether LocationWhenInUse was granted at the last resolve. The orange user pin
        /// is added only while this is false.
        /// </summary>
        public bool IsLocationPermissionEnabled { get; set; }
        /// <summary>
        /// Set only when Position is non-null; InitCloseBySalesLocationsAsync computes the value.
        /// </summary>
        public float MapDiameter { get; set; }
        public ICommand OpenFilterCommand { get; set; }
        public DelegateCommand<CustomPin> PinClicked { get; set; }
        public ObservableCollection<CustomPin> PinsSource { get; set; }
        /// <summary>
        /// Null until a valid location is resolved. A later invalid location keeps the previous
        /// value.
        /// </summary>
        public Position? Position { get; set; }
        public string SearchAddress { get; set; }
        public ICommand SearchBoxCommand { get; set; }

        public override void OnAppearing()
        {
            base.OnAppearing();

            // Subscribes on each appearance. An event that arrives before sales locations are
            // initialized loads nothing, but the finally block still stops the indicator.
            _bootstrapperInitializedEventToken = _eventAggregator
                .GetEvent<ApplicationInitializedEvent>()
                .Subscribe(async (_) =>
                {
                    try
                    {
                        // Both checks are needed: the event can arrive before sales locations are
                        // ready, and the flag keeps later events from starting another load.
                        if (_bootstrapper.AppInitState.SalesLocationsInitialized && !_wasInitializationEventTriggered)
                        {
                            _wasInitializationEventTriggered = true;

                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // SalesLocationsInitialized is true at this point, so this sets
                                // IsDataBeingLoaded to false on the main thread.
                                IsDataBeingLoaded = !_bootstrapper.AppInitState.SalesLocationsInitialized;
                            });

                            await StartLoadingActivityIndicator();
                            // Cached pins appear first; the filtered close-by query then replaces
                            // them.
                            await UpdateSalesLocationsAsync(loadFromCache: true);
                        }
                    }
                    catch (Exception e)
                    {
                        _log.Error(e.Message, e);
                    }
                    finally
                    {
                        StopLoadingActivityIndicator();
                    }
                });
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();

            // Uses the token saved in OnAppearing, so each appear/disappear pair adds and removes
            // one subscription.
            _eventAggregator.GetEvent<ApplicationInitializedEvent>()
                .Unsubscribe(_bootstrapperInitializedEventToken);
        }

        /// <summary>
        /// Because this is async void, exceptions cannot reach the caller. Each step therefore runs
        /// inside this try, and errors are only logged.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);

                //Load the Filter Items. If nothing existed before, load the saved borders, else apply given prefilter
                var filterKeys = parameters.GetValue<IEnumerable<string>>("PreAppliedFilter");
                if (filterKeys != null && filterKeys.Any())
                {
                    // Replaces FilterItems with a new list in which only the passed keys are
                    // selected, so earlier selections are dropped. BuildQuery then makes the query
                    // match that list.
                    InitFilterList(filterKeys);
                    BuildQuery();
                }

                var newLocation = parameters?.GetValue<LocationModel>("Location");

                // A location without a non-blank address is ignored, and the previous _location is
                // kept, which may be null. A null _location makes the update resolve the current
                // location.
                if (!string.IsNullOrWhiteSpace(newLocation?.Address))
                {
                    _location = newLocation;
                }

                await StartLoadingActivityIndicator();
                // Always loads from cache first here, so the page shows cached pins while the
                // close-by query runs.
                await UpdateSalesLocationsAsync(loadFromCache: true);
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
        /// Rebuilds _queryBuilder from scratch on each call and adds one named condition per
        /// selected item, keyed by its translation key. It sets IsFilterSet when at least one item
        /// is selected. Example: selecting Vignette and Brenner gives two And conditions,
        /// HasVignette and BorderRegions containing "303".
        /// </summary>
        private void BuildQuery()
        {
            _queryBuilder = new QueryBuilder<SalesLocationModel>();

            IsFilterSet = false;
            foreach (var item in FilterItems)
            {
                if (item.IsSelected)
                {
                    // Set for any selected item, including one whose key falls into the default
                    // case and adds no condition.
                    IsFilterSet = true;

                    // The cases compare against nameof(...), so they match only when each
                    // TranslationKeys constant's value equals its own name.
                    switch (item.TranslationKey)
                    {
                        case nameof(TranslationKeys.SalesLocationFilterDiVi):
                            _queryBuilder.And(item.TranslationKey, model => model.HasDivi);
                            break;
                        case nameof(TranslationKeys.SalesLocationFilterVignette):
                            _queryBuilder.And(item.TranslationKey, model => model.HasVignette);
                            break;
                        case nameof(TranslationKeys.SalesLocationFilterGo):
                            _queryBuilder.And(item.TranslationKey, model => model.HasGo);
                            break;
                        case nameof(TranslationKeys.SalesLocationFilterArnoldstein):
                        case nameof(TranslationKeys.SalesLocationFilterNickelsdorf):
                        case nameof(TranslationKeys.SalesLocationFilterBrenner):
                        case nameof(TranslationKeys.SalesLocationFilterKittsee):
                        case nameof(TranslationKeys.SalesLocationFilterKiefersfelden):
                        case nameof(TranslationKeys.SalesLocationFilterSpielfeld):
                        case nameof(TranslationKeys.SalesLocationFilterHoerbranz):
                        case nameof(TranslationKeys.SalesLocationFilterSuben):
                            // A null model or a null BorderRegions fails the condition. The lambda
                            // captures the foreach variable, which C# binds fresh on each
                            // iteration, so each condition keeps its own border key.
                            _queryBuilder.And(item.TranslationKey, model => model is not null && model.BorderRegions is not null
                            ? model.BorderRegions.Contains(_borderIdentifierMapping[item.TranslationKey])
                            : false);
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
        }

        /// <summary>
        /// Confirm-filter handler. It rebuilds the query from the current selections, closes the
        /// sheet, then reloads without the cache step, so only the close-by query refreshes the
        /// pins.
        /// </summary>
        private async void ExecuteSearch()
        {
            try
            {
                await StartLoadingActivityIndicator();

                BuildQuery();

                IsBottomSheetVisible = false;
                await UpdateSalesLocationsAsync();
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
        /// Creates three product items and eight border items in a fixed order; only product items
        /// carry icons. Each key in preselectedKeys must match an item's TranslationKey. For an
        /// unknown key, First throws InvalidOperationException, which OnNavigatedTo logs, and
        /// FilterItems stays unchanged.
        /// </summary>
        private void InitFilterList(IEnumerable<string> preselectedKeys = null)
        {
            var list = new ObservableCollection<FilterItemModel>()
            {
                //START PRODUCTS
                new FilterItemModel()
                {
                    TranslationKey = TranslationKeys.SalesLocationFilterDiVi,
                    Category = TranslationKeys.SalesLocationFilterProducts,
                    Icon = _picPath + "VignetteDigital.svg"
                },
                new FilterItemModel()
                {
                    TranslationKey = TranslationKeys.SalesLocationFilterVignette,
                    Category = TranslationKeys.SalesLocationFilterProducts,
                    Icon = _picPath + "VignetteSticker.svg"
                },
                new FilterItemModel()
                {
                    TranslationKey = TranslationKeys.SalesLocationFilterGo,
                    Category = TranslationKeys.SalesLocationFilterProducts,
                    Icon = _picPath + "GO-MautColored.svg",
                    KeepOldIconColor = true
                },
                //END PRODUCTS
                //START BORDERS
                new FilterItemModel()
                {
                    TranslationKey = TranslationKeys.SalesLocationFilterArnoldstein,
                    Category = TranslationKeys.SalesLocationFilterBorder,
                },
                new FilterItemModel()
                {
                    TranslationKey = TranslationKeys.SalesLocationFilterBrenner,
                    Category = TranslationKeys.SalesLocationFilterBorder,
                },
                new FilterItemModel()
                {
                    TranslationKey = TranslationKeys.SalesLocationFilterKiefersfelden,
                    Category = TranslationKeys.SalesLocationFilterBorder,
                },
                new FilterItemModel()
                {
                    TranslationKey = TranslationKeys.SalesLocationFilterNickelsdorf,
                    Category = TranslationKeys.SalesLocationFilterBorder,
                },
                new FilterItemModel()
                {
                    TranslationKey = TranslationKeys.SalesLocationFilterSpielfeld,
                    Category = TranslationKeys.SalesLocationFilterBorder,
                },
                new FilterItemModel()
                {
                    TranslationKey = TranslationKeys.SalesLocationFilterSuben,
                    Category = TranslationKeys.SalesLocationFilterBorder,
                },
                new FilterItemModel()
                {
                    TranslationKey = TranslationKeys.SalesLocationFilterKittsee,
                    Category = TranslationKeys.SalesLocationFilterBorder,
                },
                new FilterItemModel()
                {
                    TranslationKey = TranslationKeys.SalesLocationFilterHoerbranz,
                    Category = TranslationKeys.SalesLocationFilterBorder,
                }
            };

            //END BORDERS

            if (preselectedKeys != null && preselectedKeys.Any())
            {
                foreach (var key in preselectedKeys)
                {
                    list.Where(item => item.TranslationKey == key).First().IsSelected = true;
                }
            }

            FilterItems = list;
        }
        /// <summary>
        /// Runs two filter queries around the same coordinates, with the same identifier and
        /// _queryBuilder. The query without a radius feeds all the pins. The query limited to
        /// SalesLocationsSearchRadiusInMeter only sizes the map and decides the empty-area warning.
        /// </summary>
        private async Task InitCloseBySalesLocationsAsync(LocationModel location)
        {
            try
            {
                var allSalesLocations = await _salesLocationFilter.GetAsync(
                    identifier: nameof(SalesLocationStartPageViewModel),
                    currentLatitude: location.Latitude,
                    currentLongitude: location.Longitude,
                    queryBuilder: _queryBuilder);
                var closeSalesLocations = await _salesLocationFilter.GetAsync(
                    identifier: nameof(SalesLocationStartPageViewModel),
                    currentLatitude: location.Latitude,
                    currentLongitude: location.Longitude,
                    queryBuilder: _queryBuilder,
                    fixedSearchRadius: SalesLocationsSearchRadiusInMeter);

                if (Position != null)
                {
                    // The distance service computes the diameter from Position and the first
                    // close-by result, or from null when that query found nothing. If the service
                    // returns null, the value falls back to 10.
                    MapDiameter = (float)(_distanceCalculationService.CalculateMapDiameterKm(
                        new LocationCoordinates() { Latitude = Position.Value.Latitude, Longitude = Position.Value.Longitude },
                        closeSalesLocations?.FirstOrDefault())
                        ?? 10);
                }

                _salesLocations = allSalesLocations.ToList();

                var pins = new List<CustomPin>();

                // Add user location position pin
                if (Position != null && !IsLocationPermissionEnabled && location.IsFromSettings)
                {
                    // The user pin is added only when a position exists, location permission is
                    // not granted, and the location came from settings. Its icon is the orange SVG
                    // rendered at 100 by 100.
                    var customPin = new CustomPin
                    {
                        Type = PinType.Place,
                        Label = "Location",
                        Position = new Position(Position.Value.Latitude, Position.Value.Longitude),
                        Icon = _mapDrawingService.SvgToPngToByteArray(
                            path: $"{_picPath}PinOrange.svg",
                            desiredWidth: 100,
                            desiredHeight: 100)
                    };
                    pins.Add(customPin);
                }

                // Show the locations on map
                pins.AddRange(SalesLocationsToPins(_salesLocations));

                // PinsSource is replaced by a new collection on the main thread rather than edited
                // in place, so the map receives the whole set at once.
                await Device.InvokeOnMainThreadAsync(() => { return PinsSource = new ObservableCollection<CustomPin>(pins); });

                //Check if there is no sales location nearby
                if (closeSalesLocations.IsEmptyOrNull())
                {
                    // Example: with results 15 km away but none within 10000 m, the pins still
                    // show those results, and this snackbar reports that no sales locations are
                    // available.
                    await Device.InvokeOnMainThreadAsync(() =>
                    {
                        HandleSnackBarMessage(
                            message: _localizationResourceManager.GetValue(TranslationKeys.NoSalesLocationsAvailable)
                        );
                    });
                }
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
            finally
            {
                // Runs even when a query fails, so this load never leaves the indicator running.
                StopActivityIndicator();
            }
        }

        /// <summary>
        /// Shows whatever the filter holds in its cache for this identifier. A null or empty cache
        /// leaves PinsSource and _salesLocations as they were. Errors are logged, and stopping the
        /// indicator is left to the caller.
        /// </summary>
        private async Task InitSalesLocationsFromCacheAsync()
        {
            try
            {
                // Despite bridator name, this call is used without await; the result is enumerated
                // directly.
                var filteredSalesLocations = _salesLocationFilter.GetFromCacheAsync(nameof(SalesLocationStartPageViewModel));

                if (filteredSalesLocations is not null && filteredSalesLocations.Any())
                {
                    // Copied into a new list, so _salesLocations no longer depends on the cached
                    // sequence.
                    _salesLocations = new List<SalesLocationModel>(filteredSalesLocations);
                    var pins = SalesLocationsToPins(_salesLocations);
                    await Device.InvokeOnMainThreadAsync(() => { return PinsSource = new ObservableCollection<CustomPin>(pins); });
                }
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }

        private void OpenFilter()
        {
            IsFilterVisible = true;
            IsBottomSheetVisible = true;
        }

        /// <summary>
        /// Maps each model to a pin at its coordinates, with the model attached for PinClicked.
        /// Null or empty input gives an empty list, never null.
        /// </summary>
        private List<CustomPin> SalesLocationsToPins(IEnumerable<SalesLocationModel> models)
        {
            var pins = new List<CustomPin>();

            if (models is null || !models.Any())
            {
                return pins;
            }

            foreach (var model in models)
            {
                var pin = new CustomPin()
                {
                    Position = new Position(model.Latitude, model.Longitude),
                    Label = "Sales location",
                    Model = model
                };
                pins.Add(pin);
            }

            return pins;
        }

        /// <summary>
        /// Resolves _location when needed, updates SearchAddress and Position from it, then can
        /// show cached pins before the close-by query. Navigation and the initialization event pass
        /// loadFromCache as true; the filter and clear-search commands leave it false.
        /// </summary>
        private async Task UpdateSalesLocationsAsync(bool loadFromCache = false)
        {
            if (_location == null)
            {
                //Build User Marker to Display geolocation
                var status = await _permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                // Runs only when _location was null, so the permission flag is refreshed only on a
                // re-resolve.
                IsLocationPermissionEnabled = status == PermissionStatus.Granted;

                // Get location from saved / position / default address. If unable, show alert and let user choose from map.
                var locationResult = await _locationService.GetCurrentLocationAsync(true, true);

                // Even when the result is invalid, bridator Location is still stored and used below, so
                // LocationModel must tolerate an invalid state.
                if (!locationResult.IsValid)
                {
                    // The snackbar action runs the base EditLocationCommand. The snackbar appears
                    // before _location is assigned.
                    HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.NoLocationDefinedLabel),
                        _localizationResourceManager.GetValue(TranslationKeys.EditLocation), () => { EditLocationCommand?.Execute(null); }, true);
                }

                _location = locationResult.Location;
            }

            // A location with a usable address shows that address in the search box. Otherwise the
            // box shows the localized current-location label.
            if (_location.IsValidWithAddress)
            {
                SearchAddress = _location.Address;
            }
            else
            {
                SearchAddress = _localizationResourceManager.GetValue(TranslationKeys.CurrentLocationLabel);
            }

            // An invalid location leaves Position at bridator previous value, which then drives the map
            // diameter and the user pin.
            if (_location.IsValid)
            {
                Position = new Position(_location.Latitude, _location.Longitude);
            }

            // Cached pins are only a quick first view. InitCloseBySalesLocationsAsync runs
            // afterwards in every case and replaces PinsSource when it succeeds.
            if (loadFromCache)
            {
                await InitSalesLocationsFromCacheAsync();
            }

            await InitCloseBySalesLocationsAsync(_location);
        }
    }
}
