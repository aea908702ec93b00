/*
 * Drives a page where a lorry route is picked from two ends and previewed on a map, and where an
 * existing route is edited together with its push notifications. OnNavigatedTo chooses the path: a
 * RouteModel parameter enters edit mode through HandleRouteAsync; otherwise the passed location or
 * junction is assigned to one end while recent addresses load in the background. Each successful
 * assignment ends in NextStepAsync, which centres or pins the map and, once both ends are set,
 * writes them into _route and fetches the trip with the shortest travel time. The continue command
 * then hands _route and Trip to the notification setup page. Edit mode adds notification add,
 * edit, delete with undo, route save and route delete with undo. Bound properties are mostly set
 * through Device main-thread calls, because work after awaits and inside Task.Run may run on other
 * threads.
 */
using BRIDATOR.FENREVO.Unterwegs.Common;
using BRIDATOR.FENREVO.Unterwegs.Common.Constants;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.PushNotificaitons;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.Helpers;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels
{
    /// <summary>
    /// View model behind the route configuration page. Most setters below skip unchanged values and
    /// also raise change events for the derived flags that read them, so the view re-evaluates
    /// visibility even though those flags have no backing fields.
    /// </summary>
    [Description("Route configuration")]
    public class RouteConfigurationPageViewModel : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// Destinations read from the destination cache by LoadLastAddressesAsync.
        /// GetDestinationForLocation looks up picks here by LocationId; the field stays null until
        /// that background load finishes.
        /// </summary>
        private IEnumerable<DestinationModel> _savedAddresses;
        private readonly IDestinationManager _destinationManager;
        private readonly ITripManager _tripManager;
        private readonly IMapDrawingService _mapDrawingService;
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly ILocationService _locationService;
        private readonly IDeviceSettingsManager _deviceSettingsManager;
        private readonly IDialogsService _dialogsService;
        private readonly IPushNotificationsManager _pushNotificationsManager;
        private readonly IRouteManager _routeManager;

        /// <summary>
        /// Copy of the route passed in for editing, kept for
        /// DeleteNotificationsIfRouteDestinationsAreEditedAsync to compare against. It stays null
        /// while a new route is being added.
        /// </summary>
        private RouteModel _originalRoute;
        /// <summary>
        /// Route being built or edited. It is the navigation parameter in edit mode, or it is
        /// created by UpdateRouteModel once both ends are set. The notification commands, save,
        /// delete and the continue navigation all work on this instance.
        /// </summary>
        private RouteModel _route;
        /// <summary>
        /// Position and item of the most recently deleted notification, so the undo action in
        /// DeleteNotification can put it back at the same index. Each delete overwrites it, so only
        /// the latest delete is tracked.
        /// </summary>
        private Tuple<int, RouteNotificationModel> _lastDeletedNotification;
        /// <summary>
        /// Map centre bound to the view; InitMap is the only method here that writes it.
        /// </summary>
        private Position _currentMapPosition;
        private IEnumerable<LocationModel> _lastAddresses;
        private DelegateCommand _deleteRouteCommand;
        private DelegateCommand<LocationModel> _addressSelectedCommand;
        private DestinationModel _locationFrom;
        private DestinationModel _locationTo;
        private DelegateCommand<RoutePoint?> _openSearchPageCommand;
        /// <summary>
        /// Start and end pins. InitMap replaces the whole collection only when both ends are set.
        /// </summary>
        private ObservableCollection<CustomPin> _customPins;
        private TripModel _trip;
        /// <summary>
        /// Holds the single trip kept by LoadRoutePreviewAsync, not every trip the manager
        /// returned.
        /// </summary>
        private ObservableCollection<TripModel> _trips;
        private bool _isTripLoading;
        private bool _isErrorCardVisible;
        private bool _isEditMode;
        private DelegateCommand _onSwapExecutedCommand;
        private DelegateCommand _onContinueClickedCommand;
        private IEnumerable<RouteNotificationModel> _notifications;
        private DelegateCommand _saveCommand;
        private DelegateCommand _saveNotificationCommand;
        private DelegateCommand _openNotificationSettingsCommnd;
        private RouteNotificationModel _notificationDetails;
        private DelegateCommand _addNotificationCommand;
        private DelegateCommand _cancelCommand;
        private DelegateCommand _closeRouteInformationCommand;
        private DelegateCommand<RouteNotificationModel> _deleteNotificationCommand;
        private DelegateCommand<RouteNotificationModel> _editNotificationCommand;

        /// <summary>
        /// Current position of the map which should be navigated to
        /// </summary>
        public Position CurrentMapPosition
        {
            get { return _currentMapPosition; }
            set
            {
                // InitMap sets this to the default location or to the single chosen end, and
                // leaves it alone when both ends are pinned. Position is compared by value, so an
                // unchanged centre raises no event.
                if (_currentMapPosition == value)
                    return;

                _currentMapPosition = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Last inserted addresses from settings
        /// </summary>
        public IEnumerable<LocationModel> LastAddresses
        {
            get { return _lastAddresses; }
            private set
            {
                if (Equals(LastAddresses, value))
                    return;

                _lastAddresses = value;
                // IsAddressSelectionVisible needs a non-empty list, no junction on either end and
                // at least one end still empty, so a new list can change it. For example, with
                // three recent addresses and only LocationFrom set it is true; once LocationTo is
                // set it turns false.
                OnPropertyChanged(nameof(IsAddressSelectionVisible));
                OnPropertyChanged();
            }
        }

        public DelegateCommand DeleteRouteCommand
        {
            get { return _deleteRouteCommand; }
            set
            {
                if (Equals(_deleteRouteCommand, value))
                    return;

                _deleteRouteCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand<LocationModel> AddressSelectedCommand
        {
            get { return _addressSelectedCommand; }
            private set
            {
                if (Equals(AddressSelectedCommand, value))
                    return;

                _addressSelectedCommand = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// First location
        /// </summary>
        public DestinationModel LocationFrom
        {
            get => _locationFrom;
            set
            {
                if (Equals(_locationFrom, value))
                    return;

                _locationFrom = value;
                // Each end feeds four derived flags. IsRoutePreviewVisible becomes true only once
                // both ends are set (or the error card shows), and IsJunctionTrip becomes true as
                // soon as either end carries a Junction.
                OnPropertyChanged(nameof(IsCurrentUserLocationUsed));
                OnPropertyChanged(nameof(IsAddressSelectionVisible));
                OnPropertyChanged(nameof(IsRoutePreviewVisible));
                OnPropertyChanged(nameof(IsJunctionTrip));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Last location
        /// </summary>
        public DestinationModel LocationTo
        {
            get => _locationTo;
            set
            {
                if (Equals(_locationTo, value))
                    return;

                _locationTo = value;
                // Raises the same four derived flags as LocationFrom, because each of them reads
                // both ends.
                OnPropertyChanged(nameof(IsCurrentUserLocationUsed));
                OnPropertyChanged(nameof(IsAddressSelectionVisible));
                OnPropertyChanged(nameof(IsRoutePreviewVisible));
                OnPropertyChanged(nameof(IsJunctionTrip));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Command triggered from the address selection button
        /// </summary>
        public DelegateCommand<RoutePoint?> OpenSearchPageCommand
        {
            get { return _openSearchPageCommand; }
            private set
            {
                if (Equals(OpenSearchPageCommand, value))
                    return;

                _openSearchPageCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Pins on the map
        /// </summary>
        public ObservableCollection<CustomPin> CustomPins
        {
            get { return _customPins; }
            private set
            {
                if (Equals(CustomPins, value))
                    return;

                _customPins = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Trip with corresponding to configured route
        /// </summary>
        public TripModel Trip
        {
            get { return _trip; }
            private set
            {
                if (Equals(_trip, value))
                    return;

                _trip = value;
                // The minute values combine only the Hours and Minutes parts of each span and drop
                // seconds. A TravelTime of 1 h 25 min 40 s shows as 60 + 25 = 85, and a null Trip
                // gives 0.
                OnPropertyChanged(nameof(this.TripNormalTimeInMinutes));
                OnPropertyChanged(nameof(this.TripDelayTimeInMinutes));
                OnPropertyChanged(nameof(this.IsTripInfoAvailable));
                // The continue, edit-mode and complete flags all need IsTripInfoAvailable, which
                // requires a non-null Trip that is not loading. They are raised here and again
                // from IsTripLoading.
                OnPropertyChanged(nameof(this.IsContinueButtonVisible));
                OnPropertyChanged(nameof(this.IsEditModeElementsVisible));
                OnPropertyChanged(nameof(this.IsCompleteButtonVisible));

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Trips corresponding to configured route
        /// </summary>
        public ObservableCollection<TripModel> Trips
        {
            get { return _trips; }
            private set
            {
                if (Equals(Trips, value))
                    return;

                _trips = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Flag indicating if a new trip is being fetched from the server
        /// </summary>
        public bool IsTripLoading
        {
            get => _isTripLoading;
            private set
            {
                if (_isTripLoading == value)
                    return;

                _isTripLoading = value;
                // While loading, IsTripInfoAvailable is false even if a previous Trip is still
                // set. This hides continue and complete until the finally block in
                // LoadRoutePreviewAsync clears the flag.
                OnPropertyChanged(nameof(IsTripInfoAvailable));
                OnPropertyChanged(nameof(IsContinueButtonVisible));
                OnPropertyChanged(nameof(IsEditModeElementsVisible));
                OnPropertyChanged(nameof(IsCompleteButtonVisible));

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Trip normal time in minutes
        /// </summary>
        public int TripNormalTimeInMinutes => (Trip?.TravelTime.Hours * 60 ?? 0) + (Trip?.TravelTime.Minutes ?? 0);

        /// <summary>
        /// Trip delay time in minutes
        /// </summary>
        public int TripDelayTimeInMinutes => (Trip?.ExpectedDelay.Hours * 60 ?? 0) + (Trip?.ExpectedDelay.Minutes ?? 0);

        /// <summary>
        /// Flag indicating if the current location is used in this route
        /// </summary>
        public bool IsCurrentUserLocationUsed => (LocationFrom?.IsCurrentUserLocation ?? false) || (LocationTo?.IsCurrentUserLocation ?? false);

        /// <summary>
        /// Flag indicating if the view with addresses should be visible
        /// </summary>
        public bool IsAddressSelectionVisible => (LastAddresses?.Any() ?? false)
            && (LocationFrom?.Junction == null && LocationTo?.Junction == null)
            && (LocationFrom == null || LocationTo == null);

        /// <summary>
        /// Flag determining whether ErrorCard is visible or not
        /// </summary>
        public bool IsErrorCardVisible
        {
            get => _isErrorCardVisible;
            set
            {
                if (_isErrorCardVisible == value)
                    return;

                _isErrorCardVisible = value;
                // IsRoutePreviewVisible is true when both ends are set or this card shows, so an
                // error keeps the preview area open to display it.
                OnPropertyChanged(nameof(IsRoutePreviewVisible));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Flag whether route preview is visible or not
        /// </summary>
        public bool IsRoutePreviewVisible => (LocationFrom != null && LocationTo != null) || IsErrorCardVisible;

        /// <summary>
        /// Flag indicating if Trip information exists and is not being loaded anymore
        /// </summary>
        public bool IsTripInfoAvailable => Trip != null && IsTripLoading == false;

        /// <summary>
        /// Flag indicating the current travel type
        /// </summary>
        public bool IsJunctionTrip => LocationFrom?.Junction != null || LocationTo?.Junction != null;

        /// <summary>
        /// Flag indicating if the component is being edited ("Edit Route" part of the view)
        /// </summary>
        public bool IsEditMode
        {
            get => _isEditMode;
            set
            {
                if (_isEditMode == value)
                    return;

                _isEditMode = value;
                // Edit mode swaps the continue button for the edit-mode elements and switches
                // Title from the add-route text to the edit-route text. HandleRouteAsync is what
                // turns it on.
                OnPropertyChanged(nameof(IsContinueButtonVisible));
                OnPropertyChanged(nameof(IsEditModeElementsVisible));
                OnPropertyChanged(nameof(IsCompleteButtonVisible));
                OnPropertyChanged(nameof(Title));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Flag indicating if the continue button should be visible
        /// </summary>
        public bool IsContinueButtonVisible => !IsEditMode && IsTripInfoAvailable;

        /// <summary>
        /// Flag indicating if the edit mode elements should be visible
        /// </summary>
        public bool IsEditModeElementsVisible => IsEditMode && IsTripInfoAvailable;

        /// <summary>
        /// Title of the component
        /// </summary>
        public string Title
            => this.IsEditMode ? _localizationResourceManager.GetValue(TranslationKeys.EditRoute) : _localizationResourceManager.GetValue(TranslationKeys.AddRoute);

        /// <summary>
        /// Command for when switch is touched
        /// </summary>
        public DelegateCommand OnSwapExecutedCommand
        {
            get { return _onSwapExecutedCommand; }
            private set
            {
                if (Equals(_onSwapExecutedCommand, value))
                    return;

                _onSwapExecutedCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Command for when continue is clicked
        /// </summary>
        public DelegateCommand OnContinueClickedCommand
        {
            get { return _onContinueClickedCommand; }
            private set
            {
                if (Equals(_onContinueClickedCommand, value))
                    return;

                _onContinueClickedCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Determines whether there are notifications for this route or not
        /// </summary>
        public bool HasNotification => FirstNotification != null;

        /// <summary>
        /// First notification
        /// </summary>
        public RouteNotificationModel FirstNotification => Notifications?.FirstOrDefault();
        /// <summary>
        /// Notifications for this route
        /// </summary>
        public IEnumerable<RouteNotificationModel> Notifications
        {
            get => _notifications;
            set
            {
                if (Equals(Notifications, value))
                    return;

                _notifications = value;
                // FirstNotification, HasNotification and the two text properties all read this
                // sequence, so they are raised together. The texts are empty when there is no
                // notification; otherwise they come from RouteNotificationModelHelper for the
                // first entry.
                OnPropertyChanged(nameof(FirstNotification));
                OnPropertyChanged(nameof(HasNotification));

                OnPropertyChanged(nameof(FirstNotificationTimeSpanText));
                OnPropertyChanged(nameof(FirstNotificationDaySpanText));

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// FirstNotification Time Description
        /// </summary>
        public string FirstNotificationTimeSpanText
        {
            get
            {
                if (!HasNotification)
                    return string.Empty;

                return RouteNotificationModelHelper.GetTimeDescription(FirstNotification);
            }
        }

        /// <summary>
        /// FirstNotification Days Description
        /// </summary>
        public string FirstNotificationDaySpanText
        {
            get
            {
                if (!HasNotification)
                    return string.Empty;

                return RouteNotificationModelHelper.GetDaysDescription(FirstNotification);
            }
        }

        /// <summary>
        /// Command to save the route
        /// </summary>
        public DelegateCommand SaveCommand
        {
            get { return _saveCommand; }
            set
            {
                if (Equals(SaveCommand, value))
                    return;

                _saveCommand = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Command to save the notification
        /// </summary>
        public DelegateCommand SaveNotificationCommand
        {
            get { return _saveNotificationCommand; }
            set
            {
                if (Equals(_saveNotificationCommand, value))
                    return;

                _saveNotificationCommand = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// OpenNotificationSettingsCommnd
        /// </summary>
        public DelegateCommand OpenNotificationSettingsCommnd
        {
            get { return _openNotificationSettingsCommnd; }
            set
            {
                if (Equals(_openNotificationSettingsCommnd, value))
                    return;

                _openNotificationSettingsCommnd = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Notification details sheeet
        /// </summary>
        public RouteNotificationModel NotificationDetails
        {
            get => _notificationDetails;
            set
            {
                // Holds the notification shown in the bottom sheet: a new default model from
                // AddNotificationAsync or a copy from EditNotification. SaveNotification writes it
                // into _route, and CloseBottomSheet clears it.
                if (Equals(_notificationDetails, value))
                    return;

                _notificationDetails = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Add notification command
        /// </summary>
        public DelegateCommand AddNotificationCommand
        {
            get { return _addNotificationCommand; }
            set
            {
                if (Equals(_addNotificationCommand, value))
                    return;

                _addNotificationCommand = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Command to cancel the activity of add/edit button
        /// </summary>
        public DelegateCommand CancelCommand
        {
            get { return _cancelCommand; }
            set
            {
                if (Equals(_cancelCommand, value))
                    return;

                _cancelCommand = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Command which is being executed while closing Bottom sheet
        /// </summary>
        public DelegateCommand CloseRouteInformationCommand
        {
            get { return _closeRouteInformationCommand; }
            set
            {
                if (Equals(_closeRouteInformationCommand, value))
                    return;

                _closeRouteInformationCommand = value;
                OnPropertyChanged();
            }
        }


        public DelegateCommand<RouteNotificationModel> DeleteNotificationCommand
        {
            get { return _deleteNotificationCommand; }
            set
            {
                if (Equals(DeleteNotificationCommand, value))
                    return;

                _deleteNotificationCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand<RouteNotificationModel> EditNotificationCommand
        {
            get { return _editNotificationCommand; }
            set
            {
                if (Equals(EditNotificationCommand, value))
                    return;

                _editNotificationCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Flag indicating if the complete button should be visible
        /// </summary>
        public bool IsCompleteButtonVisible => IsEditModeElementsVisible;

        #endregion Properties

        #region Constructor





        /// <summary>
        /// Convenience constructor
        /// </summary>
        /// <param name="log"> <see cref="ILoggerProxy"/> dependency injected</param>
        /// <param name="navigationService"> <see cref="INavigationService"/> dependency injected</param>
        /// <param name="eventAggregator"> <see cref="IEventAggregator"/> dependency injected</param>
        /// <param name="themeService"> <see cref="IThemeService"/> dependency injected</param>
        /// <param name="accessibilityService"> <see cref="IAccessibilityService"/> dependency injected</param>
        /// <param name="settings"> <see cref="ISettings"/> dependency injected</param>
        /// <param name="browserProxy"> <see cref="IBrowserProxy"/> dependency injected</param>
        /// <param name="destinationManager"> <see cref="IDestinationManager"/> dependency injected</param>
        /// <param name="tripManager"> <see cref="ITripManager"/> dependency injected</param>
        /// <param name="matomoAnalytics"> <see cref="IMatomoAnalyticsDecorator"/> dependency injected</param>
        /// <param name="mapDrawingService"> <see cref="IMapDrawingService"/> dependency injected</param>
        /// <param name="localizationResourceManager"> <see cref="LocalizationResourceManager"/> dependency injected</param>
        /// <param name="locationService"> <see cref="ILocationService"/> dependency injected</param>
        /// <param name="deviceSettingsManager"> <see cref="IDeviceSettingsManager"/> dependency injected</param>
        /// <param name="dialogsService"> <see cref="IDialogsService"/> dependency injected</param>
        /// <param name="pushNotificationsManager"> <see cref="IPushNotificationsManager"/> dependency injected</param>
        /// <param name="routeManager"> <see cref="IRouteManager"/> dependency injected</param>
        public RouteConfigurationPageViewModel(ILoggerProxy log,
                                         INavigationServiceProxy navigationService,
                                         IMatomoAnalyticsDecorator matomoAnalytics,
                                         IEventAggregator eventAggregator,
                                         IThemeService themeService,
                                         IAccessibilityService accessibilityService,
                                         ISettings settings,
                                         IBrowserProxy browserProxy,
                                         IDestinationManager destinationManager,
                                         ITripManager tripManager,
                                         IMapDrawingService mapDrawingService,
                                         IDeviceSettingsManager deviceSettingsManager,
                                         IDialogsService dialogsService,
                                         IPushNotificationsManager pushNotificationsManager,
                                         IRouteManager routeManager,
                                         LocalizationResourceManager localizationResourceManager,
                                         ILocationService locationService) : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings, browserProxy)
        {
            _destinationManager = destinationManager;
            _tripManager = tripManager;
            _mapDrawingService = mapDrawingService;
            _localizationResourceManager = localizationResourceManager;
            _deviceSettingsManager = deviceSettingsManager;
            _dialogsService = dialogsService;
            _pushNotificationsManager = pushNotificationsManager;
            _routeManager = routeManager;
            _locationService = locationService;

            // Tapping a recent address names no end, so RoutePoint.Undefined lets
            // AssignLocationAsync fill whichever end is empty, From first.
            this.AddressSelectedCommand = new DelegateCommand<LocationModel>(async (location) => await this.AssignLocationAsync(location, RoutePoint.Undefined));
            // A null parameter from the view is treated as Undefined, which opens the search or
            // junction page with no current end passed along.
            this.OpenSearchPageCommand = new DelegateCommand<RoutePoint?>(async (routePoint) => await this.OpenSearchPageAsync(routePoint ?? RoutePoint.Undefined));
            // Only reruns NextStepAsync on the current ends, which redraws the map and requests
            // the trip again.
            this.OnSwapExecutedCommand = new DelegateCommand(async () => await this.NextStepAsync());
            this.OnContinueClickedCommand = new DelegateCommand(async () => await this.NavigateToNotificationSetupPageAsync());
            this.AddNotificationCommand = new DelegateCommand(async () => await this.AddNotificationAsync());
            // EditNotification, DeleteNotification and SaveNotification run synchronously on
            // _route.Notifications, while adding awaits a permission check first.
            this.EditNotificationCommand = new DelegateCommand<RouteNotificationModel>(this.EditNotification);
            this.DeleteNotificationCommand = new DelegateCommand<RouteNotificationModel>(this.DeleteNotification);
            this.SaveNotificationCommand = new DelegateCommand(this.SaveNotification);
            this.CloseRouteInformationCommand = new DelegateCommand(this.CloseBottomSheet);
            this.DeleteRouteCommand = new DelegateCommand(async () => await this.ShowDeleteRouteDialogAsync());
            // Completing runs SaveRouteDetailsAsync, which reads both _route and Trip and returns
            // to the root page after saving.
            this.CompleteCommand = new DelegateCommand(async () => await this.SaveRouteDetailsAsync());
            // Refresh runs the same step as the swap command, so a failed trip load can be
            // requested again from the same ends.
            this.RefreshCommand = new DelegateCommand(async () => await this.NextStepAsync());
        }
        #endregion Constructor

        /// <summary>
        /// The override has to be async void to fit the Prism callback and nothing awaits it, so
        /// the whole body sits in try/catch. Any failure shows the error card and is logged.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                // Clears an error card left from an earlier visit before the parameters are read.
                this.IsErrorCardVisible = false;

                base.OnNavigatedTo(parameters);

                _ = parameters.GetNavigationMode();
                var location = parameters.GetValue<LocationModel>(NavigationParameterNames.Location);
                var destination = parameters.GetValue<DestinationModel>(NavigationParameterNames.DestinationModel);
                var routePoint = parameters.GetValue<RoutePoint>(NavigationParameterNames.RoutePoint);

                // A RouteModel parameter means an existing route is opened for editing. That path
                // returns early, so recent addresses are not loaded and the location parameters
                // are ignored.
                var route = parameters.GetValue<RouteModel>(NavigationParameterNames.RouteModel);
                if (route != null)
                {
                    // The copy is kept in _originalRoute before HandleRouteAsync starts working on
                    // route, so a later save can tell whether the ends were changed.
                    _originalRoute = route.CopyObject();
                    await this.HandleRouteAsync(route);
                    return;
                }

                // Started without being awaited, so the location assignment below is not held up.
                // LoadLastAddressesAsync publishes its results on the main thread itself, and
                // until it finishes _savedAddresses may still be null.
                _ = Task.Run(this.LoadLastAddressesAsync);
                // A destination carrying a Junction goes through junction assignment. Anything
                // else, including no destination at all, is treated as a plain location, and
                // AssignLocationAsync ignores a null or invalid one.
                if (destination?.Junction == null)
                {
                    await this.AssignLocationAsync(location, routePoint);
                    return;
                }

                await this.AssignJunctionAsync(destination, routePoint);
            }
            catch (Exception ex)
            {
                this.IsErrorCardVisible = true;
                _log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Loads last inserted addresses from <see cref="IDestinationManager"/> and displays them on another view
        /// </summary>
        /// <returns>Task representing the execution state</returns>
        private async Task LoadLastAddressesAsync()
        {
            try
            {
                // Bound flags are changed on the main thread because this method only runs inside
                // Task.Run from OnNavigatedTo.
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.IsErrorCardVisible = false;
                });
                _savedAddresses = await _destinationManager.GetDestinationsFromCacheAsync();

                var lastAddresses = new List<LocationModel>();
                // Sorted by newest usage first, so the most recently used destination heads
                // LastAddresses.
                foreach (var destination in _savedAddresses.OrderByDescending(x => x.UsageTimestamp))
                {
                    // Each entry keeps its LocationId. AssignLocationAsync uses it for the
                    // duplicate check, and GetDestinationForLocation uses it to find the saved
                    // destination again.
                    lastAddresses.Add(new LocationModel(destination.Address, destination.LocationCoordinates.Latitude, destination.LocationCoordinates.Longitude, destination.LocationId));
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    // A new list instance passes the Equals check in the setter, so both
                    // LastAddresses and IsAddressSelectionVisible are raised.
                    this.LastAddresses = lastAddresses;
                });
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.IsErrorCardVisible = true;
                });

                _log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Assigns selected location to the route
        /// </summary>
        /// <param name="location">Selected location</param>
        /// <param name="routePoint">RoutePoint for assigning locations</param>
        /// <returns>Task representing Assignment execution</returns>
        private async Task AssignLocationAsync(LocationModel location, RoutePoint routePoint)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.IsErrorCardVisible = false;
                });

                // A null or address-less location leaves the ends untouched and skips
                // NextStepAsync as well.
                if (location == null || !location.IsValidWithAddress)
                    return;

                // Picking an address already used at either end is refused with a snackbar. The
                // ends stay as they are, but NextStepAsync still runs below.
                if (location.LocationId == LocationFrom?.LocationId || location.LocationId == LocationTo?.LocationId)
                {
                    this.HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.DuplicateAddressNotAllowed), null, null, true);
                }
                else if ((LocationFrom == null && routePoint == RoutePoint.Undefined) || routePoint == RoutePoint.Origin)
                {
                    // With RoutePoint.Undefined the empty ends fill in order, From then To; an
                    // explicit Origin or Destination replaces that end even when it is set.
                    // Example: both ends empty and Undefined fills LocationFrom, a second
                    // Undefined pick fills LocationTo, and a third is only logged.
                    var destination = GetDestinationForLocation(location);
                    // The setters raise bound events, so they run on the main thread and are
                    // awaited before NextStepAsync reads the ends.
                    await Device.InvokeOnMainThreadAsync(() => LocationFrom = destination);
                }
                else if ((LocationTo == null && routePoint == RoutePoint.Undefined) || routePoint == RoutePoint.Destination)
                {
                    var destination = GetDestinationForLocation(location);
                    await Device.InvokeOnMainThreadAsync(() => LocationTo = destination);
                }
                else
                {
                    // Reached when both ends are already set and no end was named. The pick is
                    // dropped, but the route is still refreshed below.
                    _log.Error($"Failed to assign location with address {location.Address}");
                }

                await this.NextStepAsync();
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.IsErrorCardVisible = true;
                });

                _log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Assigns selected junction to the route
        /// </summary>
        /// <param name="junctionDestination">Destination which contains the Junction field</param>
        /// <param name="routePoint">RoutePoint for assigning locations</param>
        /// <returns>Task representing Assignment execution</returns>
        private async Task AssignJunctionAsync(DestinationModel junctionDestination, RoutePoint routePoint)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.IsErrorCardVisible = false;
                });

                if (junctionDestination == null)
                    return;

                // A junction may only join a route that is already junction-based or still empty,
                // so regular addresses and junctions never share one route through this method.
                if (IsJunctionTrip || (LocationFrom == null && LocationTo == null))
                {
                    // Same end-filling order as AssignLocationAsync, but with no duplicate check
                    // and no log when neither branch applies.
                    if ((LocationFrom == null && routePoint == RoutePoint.Undefined) || routePoint == RoutePoint.Origin)
                    {
                        await Device.InvokeOnMainThreadAsync(() =>
                           LocationFrom = junctionDestination);
                    }
                    else if ((LocationTo == null && routePoint == RoutePoint.Undefined) || routePoint == RoutePoint.Destination)
                    {
                        await Device.InvokeOnMainThreadAsync(() =>
                           LocationTo = junctionDestination);
                    }
                }
                else
                {
                    _log.Error("Tried to assign junction to a route that has regular destinations");
                }

                await this.NextStepAsync();
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.IsErrorCardVisible = true;
                });

                _log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Get the destination for the location by checking saved locations
        /// If the location is not save a new destination will be created
        /// </summary>
        /// <param name="location">Location from which a destination will be created</param>
        /// <returns>Destination of the location</returns>
        private DestinationModel GetDestinationForLocation(LocationModel location)
        {
            // A saved destination with the same LocationId is reused. Otherwise a fresh model is
            // built, labelled with the localized current-location text and an arrow icon when the
            // location is the user's own. While _savedAddresses is still null, a fresh model is
            // always built.
            return _savedAddresses?.FirstOrDefault(address => address.LocationId == location.LocationId) ??
                            new DestinationModel
                            {
                                Address = location.IsUserLocation ? _localizationResourceManager.GetValue(TranslationKeys.CurrentLocationLabel) : location.Address,
                                LocationCoordinates = new LocationCoordinates { Latitude = location.Latitude, Longitude = location.Longitude },
                                LocationId = location.LocationId,
                                UsageTimestamp = DateTime.Now,
                                ImageSource = location.IsUserLocation ? "BRIDATOR.FENREVO.Unterwegs.Common.Resources.LocationArrow.svg" : string.Empty,
                                IsCurrentUserLocation = location.IsUserLocation
                            };
        }


        /// <summary>
        /// Perform navigation to AddressSelectionPage
        /// </summary>
        /// <param name="routePoint">Location type (starting point/target)</param>
        /// <returns>Awaitable task for opening the page</returns>
        private async Task OpenSearchPageAsync(RoutePoint routePoint)
        {
            try
            {
                // Once either end is a junction, the junction picker opens instead of address
                // search, which keeps both ends junction-based.
                if (IsJunctionTrip)
                {
                    await this.OpenJunctionPageAsync(routePoint);
                    return;
                }

                LocationModel location = null;
                DestinationModel destination = null;
                // Only Origin and Destination pass the current end to the search page; Undefined
                // leaves location null.
                switch (routePoint)
                {
                    case RoutePoint.Origin:
                        destination = LocationFrom;
                        break;
                    case RoutePoint.Destination:
                        destination = LocationTo;
                        break;
                }

                if (destination != null)
                {
                    // Rebuilds a LocationModel from the stored destination so the search page
                    // receives the same address, coordinates and LocationId.
                    location = new LocationModel(destination.Address, destination.LocationCoordinates.Latitude, destination.LocationCoordinates.Longitude, destination.LocationId);
                }

                // Highway selection is offered only while both ends are empty. The title passed on
                // follows IsEditMode, so the search page shows add or edit text to match.
                await Device.InvokeOnMainThreadAsync(async () =>
                    await this.NavigationService.NavigateAsync(nameof(Common.Views.AddressSelectionPage), new NavigationParameters
                    {
                        {
                            NavigationParameterNames.AllowHighwaySelection,
                            (this.LocationFrom == null && this.LocationTo == null)
                        },
                        { NavigationParameterNames.Location, location },
                        { NavigationParameterNames.RoutePoint, routePoint },
                        { NavigationParameterNames.ShowLastAddresses, true },
                        { NavigationParameterNames.Title, this.Title }
                    }));
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }


        /// <summary>
        /// Perform navigation to RouteConfigurationJunctionSelection
        /// </summary>
        /// <param name="routePoint">Location type (starting point/target)</param>
        /// <returns>Awaitable task for opening the page</returns>
        private async Task OpenJunctionPageAsync(RoutePoint routePoint)
        {
            try
            {
                DestinationModel otherDestination = null;
                // The junction page receives the opposite end, not the one being replaced,
                // together with this page's type as OriginPageType.
                switch (routePoint)
                {
                    case RoutePoint.Origin:
                        otherDestination = LocationTo;
                        break;
                    case RoutePoint.Destination:
                        otherDestination = LocationFrom;
                        break;
                }

                await Device.InvokeOnMainThreadAsync(async () =>
                    await this.NavigationService.NavigateAsync("RouteConfigurationJunctionSelection", new NavigationParameters
                    {
                        { NavigationParameterNames.DestinationModel, otherDestination },
                        { NavigationParameterNames.RoutePoint, routePoint },
                        { NavigationParameterNames.OriginPageType, this.GetType() }
                    }));
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }


        /// <summary>
        /// Performs reusable code of <see cref="IPageLifeCyleAware.OnNavigatedTo(INavigationParameters)"/> when location from/location to have completed forward navigation
        /// </summary>
        /// <returns>Task execution</returns>
        private async Task NextStepAsync()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.IsErrorCardVisible = false;
                });

                // The map is updated first so a single chosen end is still centred on even though
                // no trip can be fetched yet. The trip is requested only once both ends are set.
                this.InitMap();
                if (LocationFrom == null || LocationTo == null)
                    return;

                // UpdateRouteModel must run before the fetch, so that _route already holds the
                // ends the trip is based on when continue or save uses it.
                this.UpdateRouteModel();
                await LoadRoutePreviewAsync();
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.IsErrorCardVisible = false;
                });

                _log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Fetches route from API and plots it on the map
        /// </summary>
        private async Task LoadRoutePreviewAsync()
        {
            try
            {
                // IsTripLoading hides continue and complete during the request. The finally block
                // resets it on success, on a null result and on an exception.
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.IsTripLoading = true;
                });

                // Both ends are saved as the user's destinations (signed in, also on the account)
                // unless an end is the user's current location.
                var routes = await _tripManager.GetTripAsync(this.LocationFrom, this.LocationTo, TravelType.Lorry,
                updateDestinationFrom: !LocationFrom.IsCurrentUserLocation,
                updateDestinationTo: !LocationTo.IsCurrentUserLocation);
                // A null result from the trip manager shows the error card, and any previous Trip
                // stays in place.
                if (routes == null)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.IsErrorCardVisible = true;
                    });

                    return;
                }

                // Trips are ranked by TravelTime and only the fastest is kept. For example, trips
                // of 40, 35 and 50 minutes leave the 35-minute one as Trip, marked selected, and
                // as the only entry of Trips.
                var orderedTrips = routes.OrderBy(x => x.TravelTime).ToList();
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    this.Trip = orderedTrips.FirstOrDefault();

                    if (Trip != null)
                        this.Trip.IsSelected = true;

                    this.Trips = new ObservableCollection<TripModel>() { this.Trip };
                });
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.IsErrorCardVisible = true;
                });

                _log.Error(ex.Message, ex);
            }
            finally
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.IsTripLoading = false;
                });
            }
        }

        /// <summary>
        /// Performs initialization of the map
        /// </summary>
        private void InitMap()
        {
            // The default location is read up front because the first two branches may fall back
            // to it.
            var defaultLocaiton = _locationService.GetDefaultLocation().Location;

            // There are three cases. With no ends the map centres on the default location. With
            // one end it centres on that end, or on the default when GetLocation gives none. With
            // both ends it places start and end pins and leaves the centre unchanged.
            if (LocationFrom == null && LocationTo == null)
            {
                Device.BeginInvokeOnMainThread(() =>
                    this.CurrentMapPosition = new Position(defaultLocaiton.Latitude, defaultLocaiton.Longitude));
                return;
            }

            if (LocationFrom == null || LocationTo == null)
            {
                var coordinates = LocationFrom?.GetLocation() ?? LocationTo?.GetLocation() ?? null;
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.CurrentMapPosition = coordinates != null
                        ? new Position(coordinates.Value.Latitude, coordinates.Value.Longitude)
                    : new Position(defaultLocaiton.Latitude, defaultLocaiton.Longitude);
                });
                return;
            }

            // A junction trip pins the junction coordinates and names, while a regular trip pins
            // each end's address and stored coordinates. The values are read here and captured by
            // the main-thread lambda below.
            var latFrom = IsJunctionTrip ? LocationFrom.Junction.Latitude : LocationFrom.LocationCoordinates.Latitude;
            var longFrom = IsJunctionTrip ? LocationFrom.Junction.Longitude : LocationFrom.LocationCoordinates.Longitude;
            var nameFrom = IsJunctionTrip ? LocationFrom.Junction.Name : LocationFrom.Address;

            var latTo = IsJunctionTrip ? LocationTo.Junction.Latitude : LocationTo.LocationCoordinates.Latitude;
            var longTo = IsJunctionTrip ? LocationTo.Junction.Longitude : LocationTo.LocationCoordinates.Longitude;
            var nameTo = IsJunctionTrip ? LocationTo.Junction.Name : LocationTo.Address;

            Device.BeginInvokeOnMainThread(() =>
            {
                // A new collection replaces the pins, so the bound map receives a property change.
                // Both icons are rendered from embedded SVG resources at 128 by 128.
                this.CustomPins = new ObservableCollection<CustomPin>
                {
                    new CustomPin
                    {
                        Position = new Position(latFrom, longFrom),
                        Label = nameFrom,
                        Icon = _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.map_route_startpoint.svg", desiredWidth: 128, desiredHeight: 128)
                    },
                    new CustomPin
                    {
                        Position = new Position(latTo, longTo),
                        Label = nameTo,
                        Icon = _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.map_route_endpoint.svg", desiredWidth: 128, desiredHeight: 128)
                    }
                };
            });
        }

        /// <summary>
        /// Performs navigation to notification configuration page
        /// </summary>
        private async Task NavigateToNotificationSetupPageAsync()
        {
            try
            {
                // Without a Trip there is nothing to set notifications up for, so the tap is
                // ignored. The setup page receives the _route object this page works on, along
                // with the selected Trip.
                if (Trip != null)
                {
                    await Device.InvokeOnMainThreadAsync(async () =>
                       await this.NavigationService.NavigateAsync(nameof(RouteNotificationConfigurationPage), new NavigationParameters
                        {
                            { NavigationParameterNames.RouteModel, _route },
                            { NavigationParameterNames.TripModel, Trip }
                        }));
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Performs route selection and view switch
        /// </summary>
        /// <param name="route">Given route</param>
        /// <returns>Task execution</returns>
        private async Task HandleRouteAsync(RouteModel route)
        {
            try
            {
                // The passed route becomes _route directly, so later changes on this page are made
                // on that object.
                this._route = route;

                await Device.InvokeOnMainThreadAsync(() =>
                {
                    // Edit mode and both ends are set together on the main thread and awaited, so
                    // NextStepAsync below sees both ends.
                    this.IsEditMode = true;
                    this.LocationFrom = _route.DestinationFrom;
                    this.LocationTo = _route.DestinationTo;
                });

                // Notifications are reloaded from the push notification manager rather than taken
                // from the passed route. A null answer becomes an empty list, so the later Count,
                // IndexOf, Add and Remove calls always have a list to work on.
                _route.Notifications = (await _pushNotificationsManager.GetPushDefinitionsAsync(_route))?.ToList()
                    ?? new List<RouteNotificationModel>();

                // Notifications is rebuilt as a new collection on each refresh, so the Equals
                // check in bridator setter always passes and the derived texts are raised again.
                this.RefreshNotificationState();
                await this.NextStepAsync();
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.IsErrorCardVisible = true;
                });

                _log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Creates model from the given fields (locations)
        /// </summary>
        private void UpdateRouteModel()
        {
            if (_route == null)
            {
                // Only adding a route creates a model here. In edit mode _route comes from
                // HandleRouteAsync, and only its ends and travel type are overwritten.
                _route = RouteModel.Create();
            }

            _route.DestinationFrom = this.LocationFrom;
            _route.DestinationTo = this.LocationTo;
            // Always Lorry, the same travel type LoadRoutePreviewAsync requests the trip with.
            _route.TravelType = TravelType.Lorry;
        }


        /// <summary>
        /// Checks notification permission status
        /// </summary>
        /// <returns>FALSE if permission is not yet granted</returns>
        private async Task<bool> CheckNotificationPermissionStatusAsync()
        {
            try
            {
                // The status is read once, before the dialog. A user who enables notifications
                // from the settings dialog still gets false and must tap add again.
                var permissionStatus = _deviceSettingsManager.PushNotificationPermissionGranted();

                if (!permissionStatus)
                {
                    await this.ShowNotificationSettingsDialogAsync();
                }

                return permissionStatus;
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }

            // Also false when the check itself throws, which blocks adding a notification.
            return false;
        }

        /// <summary>
        /// Displays notification settings dialog
        /// </summary>
        private async Task ShowNotificationSettingsDialogAsync()
        {
            try
            {
                var title = _localizationResourceManager.GetValue(TranslationKeys.NotificationDialogTitle);
                var message = _localizationResourceManager.GetValue(TranslationKeys.NotificationDialogMessage);
                var accept = _localizationResourceManager.GetValue(TranslationKeys.NotificationDialogAccept);
                var deny = _localizationResourceManager.GetValue(TranslationKeys.NotificationDialogDeny);

                var result = await _dialogsService.ConfirmAsync(title, message, accept, deny);

                // Accepting opens the device notification settings; declining closes the dialog
                // with nothing more done.
                if (result)
                {
                    _deviceSettingsManager.OpenNotificationSettings();
                }
            }

            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Shows delete route modal
        /// </summary>
        /// <returns>Task execution</returns>
        private async Task ShowDeleteRouteDialogAsync()
        {
            try
            {
                var title = _localizationResourceManager.GetValue(TranslationKeys.DeleteRouteInfoText);
                var okText = _localizationResourceManager.GetValue(TranslationKeys.YesDelete);
                var cancelText = _localizationResourceManager.GetValue(TranslationKeys.Cancel);

                // The action sheet returns the text of the chosen button, so the answer is matched
                // against the localized delete text. Cancelling skips the deletion and the
                // navigation.
                var resultAnswer = await _dialogsService.ActionSheetAsync(title, cancelText, okText);
                if (resultAnswer == okText)
                {
                    // Delete errors are logged inside the background task and not rethrown. The
                    // page still returns to root and offers undo even if the deletion failed.
                    await Task.Run(async () =>
                    {
                        try
                        {
                            await _routeManager.DeleteRouteAsync(_route);
                            _matomoAnalytics.TrackEvent(MatomoCategory.Route, MatomoAction.ItemRemoved, $"Route, Travel Type: {_route?.TravelType}, Activated Push-Notifications: {_route?.Notifications?.Any()}");
                        }
                        catch (Exception ex)
                        {
                            _log.Error(ex.Message, ex);
                        }
                    });

                    await this.NavigationService.GoBackToRootAsync();
                    // The snackbar captures _route, so undo can save the same object again after
                    // this page has been left.
                    await this.CreateUndoDeleteSnackbar(_route);
                }
            }
            catch (Exception ex)
            {
                this.HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.RouteRemovingError), null, null, true);
                _log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Resfreshes the notification state
        /// </summary>
        private void RefreshNotificationState()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // The action is queued on the main thread, so callers return before Notifications
                // is replaced. The copy reflects _route.Notifications at the moment the queued
                // action runs.
                Notifications = new ObservableCollection<RouteNotificationModel>(_route.Notifications);
            });
        }


        /// <summary>
        /// The snack bar needs to show the undo message after delete route, the method will just prepare all what is needed (translations, actions)
        /// reuse is not post in focus and the quick description of the method is enough in comparison with the inline code  
        /// </summary>
        /// <returns>Awaitable task with the execution of the snack bar message</returns>
        private async Task CreateUndoDeleteSnackbar(RouteModel routeModel)
        {
            string message = _localizationResourceManager.GetValue(TranslationKeys.RouteDeletedSnackBarMessage);
            string action = _localizationResourceManager.GetValue(TranslationKeys.RevertChanges);

            // Undo resets RouteId to 0 before saving the captured route again, and sends the same
            // analytics event as a newly created route. The lambda is async void, so its own
            // try/catch reports failures with a snackbar.
            Action undoAction = async () =>
            {
                try
                {
                    routeModel.RouteId = 0;
                    await Task.Run(async () =>
                    {
                        _matomoAnalytics.TrackEvent(MatomoCategory.Route, MatomoAction.ItemCreated, $"Route, Travel Type: {routeModel.TravelType}, Activated Push-Notifications: {routeModel.Notifications.Any()}");
                        await _routeManager.SaveRouteAsync(routeModel);
                    });
                }
                catch (Exception ex)
                {
                    this.HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.RouteStoringError), null, null, true);
                    _log.Error(ex.Message, ex);
                }
            };

            await this.PrepareAndPublishSnackbarEvent(message, action, undoAction, 1000);
        }

        /// <summary>
        /// Saves route details
        /// </summary>
        /// <returns>Task execution</returns>
        private async Task SaveRouteDetailsAsync()
        {
            try
            {

                // Before saving, each notification gets the trip's original route link ids, and
                // the route takes the trip's road sections and original coordinates, so _route
                // matches the previewed trip. Old push definitions are deleted before the save,
                // and any exception is only logged and skips the navigation below.
                await Task.Run(async () =>
                {
                    _route.Notifications.ForEach(notification => { notification.RouteGipLinkIds = this.Trip?.OriginalRouteGipLinkIds; });
                    _route.RoadSections = this.Trip.RoadSections.ToList();
                    _route.OriginalCoordinates = new List<LocationCoordinates>(Trip.OriginalCoordinates);

                    await this.DeleteNotificationsIfRouteDestinationsAreEditedAsync();

                    await _routeManager.SaveRouteAsync(_route);
                });
                // Reached only after the background save completes without throwing.
                await this.NavigationService.GoBackToRootAsync();
            }

            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Removes notifications associated to the route
        /// </summary>
        /// <returns>Task execution</returns>
        private async Task DeleteNotificationsIfRouteDestinationsAreEditedAsync()
        {
            try
            {
                // Only an edited route has an _originalRoute with both ends, so nothing is deleted
                // for a new route.
                if (_originalRoute?.DestinationFrom == null || _originalRoute?.DestinationTo == null)
                    return;

                // Endpoints are compared as instances: ends picked here carry no Id, and each pick
                // gives a new instance, so picking a destination with the same address still
                // counts as an edit.
                if (_route.DestinationFrom != _originalRoute.DestinationFrom || _route.DestinationTo != _originalRoute.DestinationTo)
                {
                    // Deletes the definitions of the route as it was when the page opened; the new
                    // ones are saved with _route afterwards.
                    await _pushNotificationsManager.DeletePushDefinitionsAsync(_originalRoute);
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Add notification
        /// </summary>
        /// <returns>Task execution</returns>
        private async Task AddNotificationAsync()
        {
            try
            {
                var checkPermissionStatus = await this.CheckNotificationPermissionStatusAsync();
                if (!checkPermissionStatus)
                    return;

                // A route holds at most one notification through this command. When one is already
                // present, the user gets a snackbar instead of a new sheet.
                if (_route.Notifications.Count == 1)
                {
                    this.HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.OnlyOneNotificationCanBeAdded), null, null, true);
                    return;
                }

                var locationFrom = _route.DestinationFrom.GetLocation();
                var locationTo = _route.DestinationTo.GetLocation();

                // The new notification covers the whole day on every day of the week and copies
                // both ends' coordinates. Junction kilometres are filled only for junction ends,
                // and the highway flag follows the route type.
                var pushDefinition = new RouteNotificationModel
                {
                    TimeFrom = new TimeSpan(0, 0, 0),
                    TimeTo = RouteNotificationModel.EndOfDayTimeSpan,
                    Days = RouteDays.FullWeek,

                    DestinationFromLatitude = locationFrom.Latitude,
                    DestinationFromLongitude = locationFrom.Longitude,
                    DestinationToLatitude = locationTo.Latitude,
                    DestinationToLongitude = locationTo.Longitude,

                    KilometerFrom = _route.DestinationFrom.Junction?.Km,
                    KilometerTo = _route.DestinationTo.Junction?.Km,
                    IsHighwayNotification = _route.Type == RouteType.JunctionBased
                };

                Device.BeginInvokeOnMainThread(() =>
                {
                    // The model is only shown in the sheet here. It becomes part of
                    // _route.Notifications only when SaveNotification runs.
                    this.NotificationDetails = pushDefinition;
                    this.IsBottomSheetVisible = true;
                });
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }

        }

        /// <summary>
        /// Allows modification of the notification
        /// </summary>
        /// <param name="model">Notification model</param>
        private void EditNotification(RouteNotificationModel model)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The sheet edits a copy, so closing it without saving leaves the stored
                    // notification unchanged. SaveNotification later swaps the copy in by
                    // RouteNotificationId.
                    NotificationDetails = model.CopyObject();
                    this.IsBottomSheetVisible = true;
                });

                this.RefreshNotificationState();
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Deletes notification from the route model
        /// </summary>
        /// <param name="model">Model of the notification</param>
        private void DeleteNotification(RouteNotificationModel model)
        {
            try
            {
                if (_route == null)
                    return;

                // Index and item are stored before removal so undo can restore the original order.
                // For example, deleting B from [A, B, C] stores (1, B), and undo reinserts B at
                // position 1.
                _lastDeletedNotification = new Tuple<int, RouteNotificationModel>(_route.Notifications.IndexOf(model), model);
                _route.Notifications.Remove(model);
                this.RefreshNotificationState();

                string message = _localizationResourceManager.GetValue(TranslationKeys.RouteDeleted);
                string actionText = _localizationResourceManager.GetValue(TranslationKeys.RevertChanges);
                // The undo callback reinserts the stored item into _route.Notifications, refreshes
                // the bound collection and clears the stored tuple.
                this.HandleSnackBarMessage(message, actionText, () =>
                {
                    _route.Notifications.Insert(_lastDeletedNotification.Item1, _lastDeletedNotification.Item2);
                    this.RefreshNotificationState();
                    _lastDeletedNotification = null;
                }, true);

                this.RefreshNotificationState();
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Performs notification save logic
        /// </summary>
        private void SaveNotification()
        {
            try
            {
                // Hidden first, so the sheet closes even if the update below throws.
                this.IsBottomSheetVisible = false;

                // A notification with the same RouteNotificationId replaces the stored one in
                // place and keeps its position. Otherwise NotificationDetails is appended at the
                // end.
                var existingItemIndex = _route.Notifications.IndexOf(x => x.RouteNotificationId == NotificationDetails.RouteNotificationId);

                if (existingItemIndex > -1)
                {
                    _route.Notifications[existingItemIndex] = NotificationDetails;
                }
                else
                {
                    _route.Notifications.Add(NotificationDetails);
                }

                this.RefreshNotificationState();
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Performs notification bottom sheet close logic
        /// </summary>
        private void CloseBottomSheet()
        {
            // Discards the sheet's model. For an edit this drops the copy, so the stored
            // notification stays as it was.
            this.IsBottomSheetVisible = false;
            this.NotificationDetails = null;
        }
    }
}
