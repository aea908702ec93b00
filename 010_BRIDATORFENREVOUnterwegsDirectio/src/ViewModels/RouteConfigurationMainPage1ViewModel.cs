/*
 * Backs a page where the user picks a start and an end destination, a travel type and a route, and
 * then continues to notification setup. On navigation it reads a route and any newly chosen
 * destination from the parameters, redraws the map pins, and, for location routes, asks the trip
 * manager for a trip. The destination setters raise change notifications, and the overridden
 * OnPropertyChanged copies the destinations into the edited route and recomputes the gate that the
 * Next command checks. _areDestinationsUpToDate stops a second destination selection from starting
 * until the page has been navigated back to. UI-bound properties are assigned through
 * Device.InvokeOnMainThreadAsync.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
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
using Prism.Common;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels
{
    [Description("Route configuraiton: main page")]
    public class RouteConfigurationMainPage1ViewModel : ViewModelBase
    {
        /// <summary>
        /// Embedded SVG resource names for the start and end pins, which RefreshMapAsync hands to
        /// the map drawing service.
        /// </summary>
        private const string DestinationAIconPath = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.map_route_startpoint.svg";
        private const string DestinationBIconPath = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.map_route_endpoint.svg";
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly IMapDrawingService _mapDrawingService;
        private readonly IRouteManager _routeManager;
        private readonly ITripManager _tripManager;

        /// <summary>
        /// Gate for OnSelectDestinationClickedAsync. It is cleared when a selection page is opened
        /// and set again by OnNavigatedTo and HandleParametersAsync, so a repeated tap before
        /// returning does nothing.
        /// </summary>
        private bool _areDestinationsUpToDate;
        /// <summary>
        /// Written only by SetIsNextButtonEnabled; OnNextClicked reads it to decide between
        /// navigating on and showing a snack bar.
        /// </summary>
        private bool _isRequiredDataSet;
        /// <summary>
        /// Copy of the first RouteModel received; the ??= keeps later navigations from replacing
        /// it. It is passed on as "OriginalRoute" while _routeModel is edited in place.
        /// </summary>
        private RouteModel? _originalRouteModel;

        /// <summary>
        /// The route being edited: either the one passed in as "RouteModel" or a new
        /// RouteModel.Create(). OnPropertyChanged writes destination changes into it.
        /// </summary>
        private RouteModel? _routeModel;
        private bool _isRouteLoading;
        private ObservableCollection<CustomPin>? _customPins;
        private DelegateCommand? _deleteDestinationFromCommand;
        private DelegateCommand? _deleteDestinationToCommand;
        private DestinationModel? _destinationFrom;
        private DestinationModel? _destinationTo;
        private bool _hasZoomButtons;
        private bool _isBicycleSelected;
        private bool _isCarSelected;
        private bool _isLocationBasedRoute;
        private bool _isPublicSelected;
        private DelegateCommand? _navigateToMapCommand;
        private DelegateCommand? _nextCommand;
        private DelegateCommand<RoutePoint?>? _selectDestinationCommand;
        private TripModel? _selectedTrip;
        private DelegateCommand? _swapDestinationsCommand;
        private string? _tripInformation;
        private ObservableCollection<TripModel>? _trips;

        public RouteConfigurationMainPage1ViewModel(
            ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            IThemeService themeService,
            IAccessibilityService accessibilityService,
            LocalizationResourceManager localizationResourceManager,
            IMapDrawingService mapDrawingService,
            ITripManager tripManager,
            ISettings settings,
            IBrowserProxy browserProxy,
            IRouteManager routeManager) : base(log, navigationService, matomoAnalytics, eventAggregator, themeService,
            accessibilityService, settings, browserProxy)
        {
            _localizationResourceManager = localizationResourceManager;
            _mapDrawingService = mapDrawingService;
            _tripManager = tripManager;
            _routeManager = routeManager;

            // Read once at construction from the onboarding settings; it is not re-read later.
            HasZoomButtons = _settings.Onboarding().UseAccessibilityButtons;

            SelectDestinationCommand = new DelegateCommand<RoutePoint?>(OnSelectDestinationClickedAsync);
            NextCommand = new DelegateCommand(OnNextClicked);

            SelectTransportTypeCommand = new DelegateCommand<TravelType?>(OnTransportTypeSelectedAsync);

            SwapDestinationsCommand = new DelegateCommand(async () => await SwapDestinationsAsync());

            // Each lambda reads the property when the command runs, so it deletes whatever
            // destination occupies that slot at the moment of the tap.
            DeleteDestinationFromCommand = new DelegateCommand(async () => await DeleteDestinationAsync(DestinationFrom));
            DeleteDestinationToCommand = new DelegateCommand(async () => await DeleteDestinationAsync(DestinationTo));

            NavigateToMapCommand = new DelegateCommand(async () => await NavigateToMapPageAsync());
            DeleteCommand = new DelegateCommand(DeleteRouteAsync);
        }

        /// <summary>
        /// Derived value; the DestinationFrom and DestinationTo setters raise its change
        /// notification.
        /// </summary>
        public bool AreBothDestinationsSet => DestinationFrom != null && DestinationTo != null;

        public bool IsRouteLoading
        {
            get => _isRouteLoading;
            set
            {
                if (_isRouteLoading == value)
                {
                    return;
                }

                _isRouteLoading = value;
                OnPropertyChanged(nameof(IsRouteLoading));
            }
        }

        public ObservableCollection<CustomPin>? CustomPins
        {
            get => _customPins;
            set
            {
                // ObservableCollection uses reference equality, so assigning a new collection
                // always raises a change, even when it holds the same pins.
                if (Equals(CustomPins, value))
                {
                    return;
                }

                _customPins = value;
                OnPropertyChanged(nameof(CustomPins));
            }
        }

        public DelegateCommand? DeleteDestinationFromCommand
        {
            get => _deleteDestinationFromCommand;
            private set
            {
                if (Equals(_deleteDestinationFromCommand, value))
                {
                    return;
                }

                _deleteDestinationFromCommand = value;
                OnPropertyChanged(nameof(DeleteDestinationFromCommand));
            }
        }

        public DelegateCommand? DeleteDestinationToCommand
        {
            get => _deleteDestinationToCommand;
            private set
            {
                if (Equals(_deleteDestinationToCommand, value))
                {
                    return;
                }

                _deleteDestinationToCommand = value;
                OnPropertyChanged(nameof(DeleteDestinationToCommand));
            }
        }

        public DestinationModel? DestinationFrom
        {
            get => _destinationFrom;
            set
            {
                if (Equals(_destinationFrom, value))
                {
                    return;
                }

                _destinationFrom = value;
                // The derived properties are notified before the property itself. Only the
                // DestinationFrom notification matches the override below, which syncs _routeModel
                // and recomputes the Next gate.
                OnPropertyChanged(nameof(AreBothDestinationsSet));
                OnPropertyChanged(nameof(IsMapVisible));
                OnPropertyChanged(nameof(DestinationFrom));
            }
        }

        public DestinationModel? DestinationTo
        {
            get => _destinationTo;
            set
            {
                if (Equals(_destinationTo, value))
                {
                    return;
                }

                _destinationTo = value;
                OnPropertyChanged(nameof(AreBothDestinationsSet));
                OnPropertyChanged(nameof(IsMapVisible));
                OnPropertyChanged(nameof(DestinationTo));
            }
        }

        public bool HasZoomButtons
        {
            get => _hasZoomButtons;
            set
            {
                if (_hasZoomButtons == value)
                {
                    return;
                }

                _hasZoomButtons = value;
                OnPropertyChanged(nameof(HasZoomButtons));
            }
        }

        public bool IsBicycleSelected
        {
            get => _isBicycleSelected;
            set
            {
                if (_isBicycleSelected == value)
                {
                    return;
                }

                _isBicycleSelected = value;
                OnPropertyChanged(nameof(IsBicycleSelected));
            }
        }

        public bool IsCarSelected
        {
            get => _isCarSelected;
            set
            {
                if (_isCarSelected == value)
                {
                    return;
                }

                _isCarSelected = value;
                OnPropertyChanged(nameof(IsCarSelected));
            }
        }

        public bool IsLocationBasedRoute
        {
            get => _isLocationBasedRoute;
            set
            {
                if (_isLocationBasedRoute == value)
                {
                    return;
                }

                _isLocationBasedRoute = value;
                OnPropertyChanged(nameof(IsLocationBasedRoute));
            }
        }

        /// <summary>
        /// Needs only one destination, while AreBothDestinationsSet needs both. For example, with
        /// only a start set, the map shows one pin and no route is calculated.
        /// </summary>
        public bool IsMapVisible => DestinationFrom != null || DestinationTo != null;

        public bool IsPublicSelected
        {
            get => _isPublicSelected;
            set
            {
                if (_isPublicSelected == value)
                {
                    return;
                }

                _isPublicSelected = value;
                OnPropertyChanged(nameof(IsPublicSelected));
            }
        }

        public bool IsTripSet => SelectedTrip != null;

        public DelegateCommand? NavigateToMapCommand
        {
            get => _navigateToMapCommand;
            private set
            {
                if (Equals(_navigateToMapCommand, value))
                {
                    return;
                }

                _navigateToMapCommand = value;
                OnPropertyChanged(nameof(NavigateToMapCommand));
            }
        }

        public DelegateCommand? NextCommand
        {
            get => _nextCommand;
            set
            {
                if (Equals(_nextCommand, value))
                {
                    return;
                }

                _nextCommand = value;
                OnPropertyChanged(nameof(NextCommand));
            }
        }

        public DelegateCommand<RoutePoint?>? SelectDestinationCommand
        {
            get => _selectDestinationCommand;
            set
            {
                if (Equals(SelectDestinationCommand, value))
                {
                    return;
                }

                _selectDestinationCommand = value;
                OnPropertyChanged(nameof(SelectDestinationCommand));
            }
        }

        public TripModel? SelectedTrip
        {
            get => _selectedTrip;
            set
            {
                if (Equals(_selectedTrip, value))
                {
                    return;
                }

                _selectedTrip = value;
                // The SelectedTrip notification reaches the override, which recomputes the Next
                // gate. Clearing the trip at the start of CalculateRouteOnTransportType therefore
                // disables Next until a new trip is set.
                OnPropertyChanged(nameof(IsTripSet));
                OnPropertyChanged(nameof(SelectedTrip));
            }
        }

        public DelegateCommand<TravelType?>? SelectTransportTypeCommand { get; }

        public DelegateCommand? SwapDestinationsCommand
        {
            get => _swapDestinationsCommand;
            set
            {
                if (Equals(_swapDestinationsCommand, value))
                {
                    return;
                }

                _swapDestinationsCommand = value;
                OnPropertyChanged(nameof(SwapDestinationsCommand));
            }
        }

        public string? TripInformation
        {
            get => _tripInformation;
            set
            {
                // Ordinal comparison; two nulls count as equal, so no notification is raised.
                if (string.Equals(_tripInformation, value, StringComparison.Ordinal))
                {
                    return;
                }

                _tripInformation = value;
                OnPropertyChanged(nameof(TripInformation));
            }
        }

        public ObservableCollection<TripModel>? Trips
        {
            get => _trips;
            set
            {
                if (Equals(Trips, value))
                {
                    return;
                }

                _trips = value;
                OnPropertyChanged(nameof(Trips));
            }
        }

        /// <summary>
        /// async void because it overrides the navigation callback. IsRouteLoading stays true
        /// through parameter handling and any route calculation it triggers. If
        /// HandleParametersAsync throws, the exception is logged and _areDestinationsUpToDate is
        /// not set here.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                IsRouteLoading = true;
                base.OnNavigatedTo(parameters);
                await HandleParametersAsync(parameters);
                _areDestinationsUpToDate = true;
            }
            catch (Exception exception)
            {
                _log.Error(exception.Message, exception);
            }
            finally
            {
                IsRouteLoading = false;
            }
        }

        /// <summary>
        /// Runs for every notification this view model raises. The base raises the event first,
        /// then destination changes are mirrored into _routeModel. This only happens once
        /// _routeModel exists, and IsLocationBasedRoute is re-read from the route type after each
        /// mirror.
        /// </summary>
        public override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(DestinationTo) && _routeModel != null)
            {
                _routeModel.DestinationTo = DestinationTo;
                IsLocationBasedRoute = _routeModel.Type == RouteType.LocationRoute;
                SetIsNextButtonEnabled();
            }
            else if (propertyName == nameof(DestinationFrom) && _routeModel != null)
            {
                _routeModel.DestinationFrom = DestinationFrom;
                IsLocationBasedRoute = _routeModel.Type == RouteType.LocationRoute;
                SetIsNextButtonEnabled();
            }
            else if (propertyName == nameof(SelectedTrip))
            {
                SetIsNextButtonEnabled();
            }
        }

        /// <summary>
        /// Stores the travel type on the route and makes exactly one of the three selection flags
        /// true. Any other value clears all three. Requires _routeModel to be non-null.
        /// </summary>
        private void ActivateAndChangeTravelType(TravelType travelType)
        {
            _routeModel!.TravelType = travelType;
            switch (travelType)
            {
                case TravelType.Car:
                    IsCarSelected = true;
                    IsPublicSelected = false;
                    IsBicycleSelected = false;
                    break;
                case TravelType.Public:
                    IsCarSelected = false;
                    IsPublicSelected = true;
                    IsBicycleSelected = false;
                    break;
                case TravelType.Bicycle:
                    IsCarSelected = false;
                    IsPublicSelected = false;
                    IsBicycleSelected = true;
                    break;
                default:
                    IsCarSelected = false;
                    IsBicycleSelected = false;
                    IsPublicSelected = false;
                    break;
            }
        }

        private async Task CalculateRouteOnTransportType(TravelType? travelType)
        {
            // Runs on the main thread before the route-type check, so the trip list is emptied
            // even for routes that return early.
            await Device.InvokeOnMainThreadAsync(() =>
            {
                Trips = new ObservableCollection<TripModel>();
                SelectedTrip = null;
            });

            // Equals on the boxed nullable enum is false when _routeModel is null, so a missing
            // route also returns here.
            if (!Equals(_routeModel?.Type, RouteType.LocationRoute))
            {
                return;
            }

            IsRouteLoading = true;

            // A null travel type from the command parameter falls back to Car.
            travelType ??= TravelType.Car;

            ActivateAndChangeTravelType(travelType.Value);

            var trips = await _tripManager.GetTripAsync(_routeModel.DestinationFrom,
                _routeModel.DestinationTo, travelType.Value);
            // A null result shows the no-route message and turns loading off before returning.
            if (trips is null)
            {
                HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.NoRouteFound));
                IsRouteLoading = false;
                return;
            }

            TripModel? trip = null;

            // For public transport the first trip is kept in the order returned; for other types
            // the trip with the shortest TravelTime is chosen.
            if (Equals(travelType, TravelType.Public))
            {
                trip = trips.First();
            }
            else
            {
                trip = trips.OrderBy(x => x.TravelTime).First();
            }

            trip.IsSelected = true;

            await Device.InvokeOnMainThreadAsync(() =>
            {
                SelectedTrip = trip;
                Trips = trip is not null ? new ObservableCollection<TripModel> { trip } : new ObservableCollection<TripModel>();
                // Worked example: 12345 m and a TravelTime of 1:05 give "12.3km  •  1h 5min".
                // Hours and Minutes are the TimeSpan components, not totals.
                TripInformation = trip is not null ? $"{Math.Round(trip.TotalLengthInMeters / 1000d, 1)}km  •  {trip.TravelTime.Hours}h {trip.TravelTime.Minutes}min" : string.Empty;
            });

            IsRouteLoading = false;
            // A trip without coordinates stays selected, but the user still gets the no-route
            // message.
            if (trip?.OriginalCoordinates?.Any() != true)
            {
                HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.NoRouteFound));
                return;
            }
        }

        /// <summary>
        /// A slot is cleared if it holds the given model, so both are cleared when both hold the
        /// same one. Trips are reset once either slot is empty, and the refresh then redraws the
        /// remaining pin.
        /// </summary>
        private async Task DeleteDestinationAsync(DestinationModel? model)
        {
            await Device.InvokeOnMainThreadAsync(() =>
            {
                if (DestinationFrom == model)
                {
                    DestinationFrom = null;
                }

                if (DestinationTo == model)
                {
                    DestinationTo = null;
                }

                if (!AreBothDestinationsSet)
                {
                    Trips = new ObservableCollection<TripModel>();
                    SelectedTrip = null;
                }
            });

            await RefreshPageAsync();
        }

        /// <summary>
        /// async void command handler. It deletes the route, records an analytics event with the
        /// travel type and whether notifications exist, then returns to the root page with a
        /// deletion snack bar. On failure it shows an error message, logs the exception and stays
        /// on the page.
        /// </summary>
        private async void DeleteRouteAsync()
        {
            try
            {
                await _routeManager.DeleteRouteAsync(_routeModel!);

                _matomoAnalytics.TrackEvent(MatomoCategory.EDIT, MatomoAction.DELETE, $"Route, Travel Type: {_routeModel?.TravelType}, Activated Push-Notifications: {_routeModel?.Notifications?.Any()}");
                await NavigationService.GoBackToRootAsync(PrepareNavigationParameters());
            }
            catch (Exception exception)
            {
                HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.RouteRemovingError));
                _log.Error(exception.Message, exception);
            }
        }

        private async Task HandleParametersAsync(INavigationParameters parameters)
        {
            // Present when opening an existing route; the selection pages send back RoutePoint and
            // DestinationModel instead.
            var routeModel = parameters?.GetValue<RouteModel?>("RouteModel");
            if (routeModel != null)
            {
                _routeModel = routeModel;
                _originalRouteModel ??= CommonHelper.CopyObject(routeModel);
            }

            await Device.InvokeOnMainThreadAsync(() =>
            {
                // Only set while Title is null, so the first navigation decides between the Edit
                // and Add titles.
                Title ??= (_routeModel != null)
                    ? _localizationResourceManager.GetValue(TranslationKeys.EditRoute)
                    : _localizationResourceManager.GetValue(TranslationKeys.AddRoute);
            });

            // Evaluated before the ??= below, so a new route without a passed model leaves the
            // delete button hidden.
            IsDeleteButtonVisible = _routeModel?.Type == RouteType.Notification;

            if (routeModel != null)
            {
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    // _routeModel is the routeModel just received at this point. Setting the
                    // destinations also triggers the sync in OnPropertyChanged.
                    DestinationFrom = _routeModel.DestinationFrom;
                    DestinationTo = _routeModel.DestinationTo;
                });
                _areDestinationsUpToDate = true;
                await RefreshPageAsync();
            }

            // From here on _routeModel is non-null. OnNextClicked and ActivateAndChangeTravelType
            // rely on this.
            _routeModel ??= RouteModel.Create();

            // Both keys must be present; "RoutePoint" matches nameof(RoutePoint), the key used
            // when leaving for a selection page.
            if (parameters != null &&
                parameters.TryGetValue("RoutePoint", out RoutePoint routePoint) &&
                parameters.TryGetValue("DestinationModel", out DestinationModel selectedDestination))
            {
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    // MapEndpoint fills DestinationFrom and MapDestination fills DestinationTo;
                    // any other point changes nothing.
                    if (routePoint == RoutePoint.MapEndpoint)
                    {
                        DestinationFrom = selectedDestination;
                    }

                    if (routePoint == RoutePoint.MapDestination)
                    {
                        DestinationTo = selectedDestination;
                    }
                });
                _areDestinationsUpToDate = true;
                await RefreshPageAsync();
            }
        }

        private async Task NavigateToMapPageAsync()
        {
            try
            {
                // The map page receives the current pins and selected trip as one tuple under
                // "RouteMapDetails".
                var navParameter = new NavigationParameters
                {
                    { "RouteMapDetails", new Tuple<IList<CustomPin>?, TripModel?>(CustomPins, SelectedTrip) }
                };
                await NavigationService.NavigateAsync("Map", navParameter);
            }
            catch (Exception exception)
            {
                _log.Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// Handler for the Next command. If the gate is closed, it reports "still loading" when
        /// both destinations are set (the trip is pending) and missing input otherwise. It then
        /// checks the route's own destinations. Notification routes are forced to Car before the
        /// route, the original copy and the selected trip are passed on.
        /// </summary>
        private async void OnNextClicked()
        {
            try
            {
                if (!_isRequiredDataSet)
                {
                    if (AreBothDestinationsSet)
                    {
                        HandleSnackBarMessage(_localizationResourceManager.GetValue(
                            TranslationKeys.RouteStillLoadingNotification));
                        return;
                    }

                    HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.MissingInputMessage));
                    return;
                }

                if (_routeModel.DestinationFrom == null || _routeModel.DestinationTo == null)
                {
                    HandleSnackBarMessage(
                        _localizationResourceManager.GetValue(TranslationKeys.BadRouteErrorMessage));
                    return;
                }

                if (_routeModel.Type == RouteType.Notification)
                {
                    _routeModel.TravelType = TravelType.Car;
                }

                await NavigationService.NavigateAsync("RouteNotificationConfigurationPage",
                    new NavigationParameters
                    {
                        { "RouteModel", _routeModel },
                        { "OriginalRoute", _originalRouteModel},
                        { "TripModel",  SelectedTrip }
                    });
            }
            catch (Exception exception)
            {
                _log.Error(exception.Message, exception);
            }
        }

        private async void OnSelectDestinationClickedAsync(RoutePoint? routePoint)
        {
            try
            {
                // Taps are ignored while a selection is in progress, which prevents stacked
                // selection pages.
                if (_areDestinationsUpToDate)
                {
                    // MapEndpoint sends the current DestinationTo; any other point, including
                    // null, sends DestinationFrom.
                    var selectedDestination = routePoint == RoutePoint.MapEndpoint
                        ? DestinationTo
                        : DestinationFrom;

                    var navigationParameters = new NavigationParameters
                    {
                        { nameof(RoutePoint), routePoint },
                        { "DestinationModel", selectedDestination },
                        { "OriginPageType", GetType() }
                    };

                    _areDestinationsUpToDate = false;

                    // A current destination of type Junction opens the junction selection page
                    // instead of the general destination page.
                    if (selectedDestination?.Type == DestinationType.Junction)
                    {
                        await NavigationService.NavigateAsync("RouteConfigurationJunctionSelection",
                            navigationParameters);
                        return;
                    }

                    await NavigationService.NavigateAsync("RouteConfigurationDestinationSelection",
                        navigationParameters);
                }
            }
            catch (Exception exception)
            {
                _log.Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// The finally block turns loading off even when the calculation throws after setting it.
        /// </summary>
        private async void OnTransportTypeSelectedAsync(TravelType? travelType)
        {
            try
            {
                await CalculateRouteOnTransportType(travelType);
            }
            catch (Exception exception)
            {
                _log.Error(exception.Message, exception);
            }
            finally
            {
                IsRouteLoading = false;
            }
        }

        private NavigationParameters PrepareNavigationParameters()
        {
            // Builds the parameters for the root page so that it can show the route-deleted snack
            // bar.
            var navMessageModel = new SnackBarMessageEventParams(
                _localizationResourceManager.GetValue(TranslationKeys.RouteDeletedSnackBarMessage));
            return SnackBarUtil.CreateNavParameters("RouteInformation", navMessageModel);
        }

        /// <summary>
        /// Pins are added From first, then To, each with bridator own start or end icon rendered at
        /// 128×128.
        /// </summary>
        private async Task RefreshMapAsync()
        {
            // Pins are built off the main thread and assigned as a new collection on it. The icons
            // are re-rendered on every refresh.
            var pins = new List<CustomPin>();
            if (DestinationFrom != null)
            {
                var location = DestinationFrom.GetLocation();
                var destinationName = DestinationFrom.GetDestinationName();
                pins.Add(new CustomPin
                {
                    Position = new Position(location.Latitude, location.Longitude),
                    Label = destinationName,
                    Icon = _mapDrawingService.SvgToPngToByteArray(DestinationAIconPath, 128, 128)
                });
            }

            if (DestinationTo != null)
            {
                var location = DestinationTo.GetLocation();
                var destinationName = DestinationTo.GetDestinationName();
                pins.Add(new CustomPin
                {
                    Position = new Position(location.Latitude, location.Longitude),
                    Label = destinationName,
                    Icon = _mapDrawingService.SvgToPngToByteArray(DestinationBIconPath, 128, 128)
                });
            }

            await Device.InvokeOnMainThreadAsync(() =>
            {
                CustomPins = new ObservableCollection<CustomPin>(pins);
            });

            // The route is recalculated only when both destinations are set, and always with Car,
            // so a previously chosen travel type is reset.
            if (AreBothDestinationsSet)
            {
                await CalculateRouteOnTransportType(TravelType.Car);
            }
        }

        /// <summary>
        /// Single refresh entry point used after loading, deleting and swapping; it currently only
        /// refreshes the map.
        /// </summary>
        private async Task RefreshPageAsync()
        {
            await RefreshMapAsync();
        }

        private void SetIsNextButtonEnabled()
        {
            // Both destinations are required, plus either a Notification route or a LocationRoute
            // with a selected trip. For example, a LocationRoute whose trip is still being
            // calculated gives false; any other route type also gives false.
            _isRequiredDataSet = AreBothDestinationsSet &&
                                 (_routeModel?.Type == RouteType.Notification ||
                                  (_routeModel?.Type == RouteType.LocationRoute && SelectedTrip != null));
        }

        private async Task SwapDestinationsAsync()
        {
            var from = DestinationFrom;
            var to = DestinationTo;
            // Swaps when at least one slot is set. For example, From=A and To=null become
            // From=null and To=A. Each assignment syncs _routeModel, and the refresh recalculates
            // the route only if both slots are set.
            if (from is not null || to is not null)
            {
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    DestinationFrom = to;
                    DestinationTo = from;
                });
                await RefreshPageAsync();
            }
        }
    }
}
