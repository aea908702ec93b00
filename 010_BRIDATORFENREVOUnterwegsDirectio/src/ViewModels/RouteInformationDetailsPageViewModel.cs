/*
 * Drives a route details page: it takes a route from navigation parameters, fills missing start or
 * end points through address selection, asks _routeManager for the trip and exposes its traffic
 * messages, webcams, rest areas, charging stations, map pins and toll hints for binding.
 * OnNavigatedTo assigns locations and calls LoadRouteAsync, which runs InitializeRouteDetails
 * through _singleExecutionGuard. That method positions the map and fetches the trip, and
 * UpdateSelectedRouteAsync then fills the per-trip data and the toll text. Visibility properties
 * are computed from IsRouteLoading, CurrentTrip, IsErrorCardVisible and IsOriginalRouteSelected,
 * so those setters raise notifications for them. Event subscriptions last from OnAppearing to
 * OnDisappearing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common;
using BRIDATOR.FENREVO.Unterwegs.Common.Constants;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Exceptions;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Performance;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Position = Xamarin.Forms.Maps.Position;
using TranslationKeys = BRIDATOR.FENREVO.Unterwegs.Common.RESX.TranslationKeys;
using System.Text;
using Xamarin.CommunityToolkit.Helpers;
using Prism.Services;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels
{
    /// <summary>
    /// The logger, event aggregator, settings, NavigationService, Title, IsBottomSheetVisible,
    /// EditCommand, RefreshCommand and the edit and refresh button flags are not declared in this
    /// class and come from ViewModelBase.
    /// </summary>
    [Description("Route information details page")]
    public class RouteInformationDetailsPageViewModel : ViewModelBase
    {
        private readonly IAppNavigationService _appNavigationService;
        private readonly IBootstrapper _bootstrapper;
        /// <summary>
        /// Embedded SVG resource that UpdateTripDetailsAsync uses as the main traffic icon when a
        /// trip has more than one event, or when its single message has no icon of its own.
        /// </summary>
        private readonly string _notificationDefaultIcon = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.TrafficSigns.SignOthers.svg";
        private readonly IDiviManager _diviManager;
        private readonly IMapDrawingService _mapDrawingService;
        private readonly IPerformanceManager _performanceManager;
        private readonly IRegionManager _regionManager;
        private readonly IRouteManager _routeManager;
        private readonly ITripManager _tripManager;
        private readonly IUserInfoService _userInfoService;
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly ILocationService _locationService;
        private readonly IDestinationManager _destinationManager;

        /// <summary>
        /// Both tokens are kept so that OnDisappearing can unsubscribe exactly the handlers that
        /// OnAppearing added.
        /// </summary>
        private SubscriptionToken _bootstrapperInitializedEventToken;
        /// <summary>
        /// Stays null until the first OnNavigatedTo. Because it is assigned with ??=, the value
        /// from the first navigation is kept when the page is navigated to again, for example when
        /// returning with a picked address and no mode parameter.
        /// </summary>
        private bool? _savedRouteDetailsMode = null;
        private SubscriptionToken _showWebCamBottomSheetContentEventToken;
        /// <summary>
        /// LoadRouteAsync is the only caller, so every route load, whether from navigation,
        /// refresh, address selection or the initialization event, runs InitializeRouteDetails
        /// through this one guard instance.
        /// </summary>
        private SingleExecutionGuard _singleExecutionGuard;
        /// <summary>
        /// Set once and never cleared, so the ApplicationInitializedEvent handler loads the route
        /// at most once for this view model, and only after webcams, rest areas and charging
        /// stations all report initialized.
        /// </summary>
        private bool _wasInitializationEventTriggered;
        /// <summary>
        /// Saved destinations read by LoadLastAddresses. The field is null until that runs, and
        /// GetDestinationForLocation then builds a new destination instead of reusing a saved one.
        /// </summary>
        private IEnumerable<DestinationModel> _savedAddresses;
        private DelegateCommand<LocationModel> _addressSelectedCommand;
        private DelegateCommand<CustomPin> _pinClickedCommand;
        /// <summary>
        /// Starts as true so that ShowData and every section that depends on it stay false until
        /// the first load completes.
        /// </summary>
        private bool _isRouteLoading = true;
        /// <summary>
        /// -1 means no traffic message is targeted. PinClickedCommand sets it to the position of
        /// the clicked message in TrafficMessages.
        /// </summary>
        private int _scrollItemIndex;
        /// <summary>
        /// Created non-null here because InitializeGoodToKnowAsync clears this collection and adds
        /// to it without a null check.
        /// </summary>
        private ObservableCollection<PostPayConfigModel> _activeFlexSubscriptions = new ObservableCollection<PostPayConfigModel>();
        /// <summary>
        /// Created non-null because InitializeGoodToKnowAsync fills it through Init without
        /// checking for null.
        /// </summary>
        private ObservableCollection<SoldProductModel> _activeTolls = new ObservableCollection<SoldProductModel>();
        private DelegateCommand _closeRouteInformationCommand;
        private Position _currentMapPosition;
        private TripModel _currentTrip;
        private ObservableCollection<CustomPin> _customPins;
        private bool _hasActiveTollItems;
        private bool _hasFlexSubscription;
        private string _informationBoxIcon;
        private string _informationBoxText;
        private bool _isAddressSelectionVisible;
        private bool _isTollRequired;
        private ObservableCollection<LocationModel> _lastAddresses;
        private DelegateCommand _linkBuyNowCommand;
        private string _newRouteInfoText;
        private int _normalTime;
        private RouteNotificationModel _notificationDetails;
        private DelegateCommand _openNotificationSettings;
        private ObservableCollection<ParkingInfoModel> _parkingInfoEStations;
        private DelegateCommand<ParkingInfoModel> _parkingInfoNavigationCommand;
        private ObservableCollection<ParkingInfoModel> _parkingInfoRestArea;
        private bool _readOnlyMode;
        private string _routeComparingResultText;
        private RouteModel _routeDetails;
        private DelegateCommand _saveRouteInformationCommand;
        private string _savedRouteInfoText;
        private bool _showBottomSheetNotifications;
        private DelegateCommand<ParkingInfoModel> _showRestAreaDetailsCommand;
        private DelegateCommand _startNavigationCommand;
        private int _trafficDelay;
        private Style _trafficEventSign;
        private string _trafficMessageMainIcon;
        private ObservableCollection<TrafficModel> _trafficMessages;
        private int _trafficNotificationCount;
        private ObservableCollection<TripModel> _trips;
        private ObservableCollection<WebCamModel> _webCams;
        private int _webcamCount;
        private bool _userNeedsTolls;
        private bool _showProducts;
        private DelegateCommand _switchProductVisibilityState;
        private DelegateCommand<RoutePoint?> _openSearchPageCommand;
        private bool _isErrorCardVisible;
        private bool _hasQuickerRouteAvailable;
        /// <summary>
        /// Defaults to false, so the computed trip from the route manager is shown first and the
        /// traffic, webcam and rest area sections can appear.
        /// </summary>
        private bool _isOriginalRouteSelected;
        private DelegateCommand _showOriginalRouteCommand;
        private DelegateCommand _showFastestRouteCommand;

        /// <summary>
        /// Stores the services and builds every command. None of the commands has a can-execute
        /// condition.
        /// </summary>
        public RouteInformationDetailsPageViewModel(
            ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            IRegionManager regionManager,
            IThemeService themeService,
            ITripManager tripManager,
            IRouteManager routeManager,
            IUserInfoService userInfoService,
            IBootstrapper bootstrapper,
            IDiviManager diviManager,
            IWebCamManager webCamManager,
            IAppNavigationService appNavigationService,
            IAccessibilityService accessibilityService,
            IBrowserProxy browserProxy,
            IPerformanceManager performanceManager,
            ISettings settings,
            IPageDialogService pageDialogService,
            IMapDrawingService mapDrawingService,
            LocalizationResourceManager localizationResourceManager,
            ILocationService locationService,
            IDestinationManager destinationManager)
            : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings, browserProxy, pageDialogService)
        {
            _appNavigationService = appNavigationService;
            _tripManager = tripManager;
            _regionManager = regionManager;
            _routeManager = routeManager;
            _diviManager = diviManager;
            _userInfoService = userInfoService;
            _bootstrapper = bootstrapper;
            _performanceManager = performanceManager;
            _mapDrawingService = mapDrawingService;
            _localizationResourceManager = localizationResourceManager;
            _locationService = locationService;
            _destinationManager = destinationManager;

            _singleExecutionGuard = new SingleExecutionGuard();

            // Builds a navigator list of all rest areas followed by all charging stations, so the
            // details page can move through every point of interest on the route and not just the
            // tapped one. A null model does nothing.
            ShowRestAreaDetailsCommand = new DelegateCommand<ParkingInfoModel>(async model =>
            {
                try
                {
                    if (model != null)
                    {
                        var models = new List<ParkingInfoModel>();
                        await Task.Run(() =>
                        {
                            if (ParkingInfoRestArea != null)
                            {
                                models.AddRange(ParkingInfoRestArea);
                            }

                            if (ParkingInfoEStations != null)
                            {
                                models.AddRange(ParkingInfoEStations);
                            }
                        });

                        // The tapped model goes in together with the combined list; both lists may
                        // be empty if neither collection has been loaded yet.
                        var parameters = new NavigationParameters
                        {
                            { "PointOfInterest", model },
                            { "PointOfInterestNavigatorList", models }
                        };
                        await navigationService.NavigateAsync("RestAreaDetailsPage", parameters);
                    }
                }
                catch (Exception exception)
                {
                    // Only logged; an exception leaving this async void lambda would crash the app.
                    _log.Error(exception.Message, exception);
                }
            });
            // Opens the shared bottom sheet and switches its content to the notification settings.
            OpenNotificationSettings = new DelegateCommand(() =>
            {
                IsBottomSheetVisible = true;
                ShowBottomSheetNotifications = true;
            });

            // Close and save both do nothing more than hide the bottom sheet.
            CloseRouteInformationCommand = new DelegateCommand(() =>
            {
                IsBottomSheetVisible = false;
            });

            SaveRouteInformationCommand = new DelegateCommand(() =>
            {
                IsBottomSheetVisible = false;
            });

            // Sends RouteDetails.CopyObject() rather than the instance held here. A null
            // RouteDetails throws, and the catch below only logs it.
            EditCommand = new DelegateCommand(async () =>
            {
                try
                {
                    var parameters = new NavigationParameters();
                    parameters.Add("RouteModel", RouteDetails.CopyObject());
                    var navigationParameters = parameters;
                    await NavigationService.NavigateAsync("RouteConfiguratioPage", navigationParameters);
                }
                catch (Exception exception)
                {
                    _log.Error(exception.Message, exception);
                }
            });

            // Runs the whole reload on the thread pool. Bound properties inside the load are set
            // through the main-thread helpers.
            RefreshCommand = new DelegateCommand(async () =>
            {
                try
                {
                    await Task.Run(LoadRouteAsync);
                }
                catch (Exception exception)
                {
                    _log.Error(exception.Message, exception);
                }
            });
            // StartNavigationAsync handles and logs its own failures, so the lambda needs no try
            // block.
            StartNavigationCommand = new DelegateCommand(async () =>
            {
                await StartNavigationAsync();
            });

            LinkBuyNowCommand = new DelegateCommand(async () =>
            {
                await OpenFenrevoShopAsync();
            });
            SwitchProductVisibilityState = new DelegateCommand(() =>
            {
                ShowProducts = !ShowProducts;
            });
            // A null argument becomes the enum's default value. OpenSearchPage only preselects an
            // address for Origin and Destination; any other value opens the search with no preset
            // location.
            OpenSearchPageCommand = new DelegateCommand<RoutePoint?>(async (routePoint) =>
            {
                await OpenSearchPage(routePoint.GetValueOrDefault());
            });
            // RoutePoint.Any lets AssignLocationAsync fill whichever endpoint is still empty,
            // origin first, after which the route is reloaded with the new endpoint.
            AddressSelectedCommand = new DelegateCommand<LocationModel>(async (location) =>
            {
                await AssignLocationAsync(location, RoutePoint.Any);
                await LoadRouteAsync();
            });
            // The flag is set before the rebuild because UpdateSelectedRouteAsync reads it to
            // choose between an empty trip with the original coordinates and the computed trip.
            ShowOriginalRouteCommand = new DelegateCommand(async () =>
            {
                IsOriginalRouteSelected = true;
                await UpdateSelectedRouteAsync();
            });
            ShowFastestRouteCommand = new DelegateCommand(async () =>
            {
                IsOriginalRouteSelected = false;
                await UpdateSelectedRouteAsync();
            });
            // Traffic pins carry the hash code string of their TrafficModel as Label, set in
            // UpdateTripDetailsAsync, so the message is found by comparing that string. Start and
            // end pins are labelled with place names and match nothing, so tapping them leaves
            // ScrollItemIndex as it was.
            PinClickedCommand = new DelegateCommand<CustomPin>((pin) =>
            {
                var message = TrafficMessages?.FirstOrDefault(m => m.GetHashCode().ToString().Equals(pin.Label));
                if (message == null)
                {
                    return;
                }

                // ScrollItemIndex ignores an unchanged value, so tapping the same pin twice raises
                // only one change notification.
                ScrollItemIndex = TrafficMessages.IndexOf(message);
            });

            // Editable mode, visible address selection and no scroll target are the starting
            // state; OnNavigatedTo then sets the first two from the parameters and the route.
            ReadOnlyMode = false;
            IsAddressSelectionVisible = true;
            ScrollItemIndex = -1;
        }

        public DelegateCommand<LocationModel> AddressSelectedCommand
        {
            get => _addressSelectedCommand;
            private set
            {
                if (Equals(AddressSelectedCommand, value))
                {
                    return;
                }

                _addressSelectedCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand<CustomPin> PinClickedCommand
        {
            get => _pinClickedCommand;
            private set
            {
                if (Equals(PinClickedCommand, value))
                {
                    return;
                }

                _pinClickedCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// ShowData, the four section flags and DataRowSpan are computed from this value and have
        /// no setters of their own, so each of them is notified here.
        /// </summary>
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
                OnPropertyChanged(nameof(ShowData));
                OnPropertyChanged(nameof(ShowTraffic));
                OnPropertyChanged(nameof(ShowWebcams));
                OnPropertyChanged(nameof(ShowRestAreas));
                OnPropertyChanged(nameof(ShowRestAreaECharging));
                OnPropertyChanged(nameof(DataRowSpan));
                OnPropertyChanged(nameof(IsRouteLoading));
            }
        }

        public int ScrollItemIndex
        {
            get => _scrollItemIndex;
            set
            {
                if (_scrollItemIndex == value)
                {
                    return;
                }

                _scrollItemIndex = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<PostPayConfigModel> ActiveFlexSubscriptions
        {
            get => _activeFlexSubscriptions;
            set
            {
                if (Equals(ActiveFlexSubscriptions, value))
                {
                    return;
                }

                _activeFlexSubscriptions = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<SoldProductModel> ActiveTolls
        {
            get => _activeTolls;
            set
            {
                if (Equals(ActiveTolls, value))
                {
                    return;
                }

                _activeTolls = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand CloseRouteInformationCommand
        {
            get => _closeRouteInformationCommand;
            set
            {
                if (Equals(_closeRouteInformationCommand, value))
                {
                    return;
                }

                _closeRouteInformationCommand = value;
                OnPropertyChanged();
            }
        }

        public Position CurrentMapPosition
        {
            get => _currentMapPosition;
            set
            {
                if (_currentMapPosition == value)
                {
                    return;
                }

                _currentMapPosition = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A null trip makes ShowData false, so the same set of computed properties is notified
        /// here as in IsRouteLoading.
        /// </summary>
        public TripModel CurrentTrip
        {
            get => _currentTrip;
            set
            {
                if (Equals(_currentTrip, value))
                {
                    return;
                }

                _currentTrip = value;
                OnPropertyChanged(nameof(ShowData));
                OnPropertyChanged(nameof(ShowTraffic));
                OnPropertyChanged(nameof(ShowWebcams));
                OnPropertyChanged(nameof(ShowRestAreas));
                OnPropertyChanged(nameof(ShowRestAreaECharging));
                OnPropertyChanged(nameof(DataRowSpan));
                OnPropertyChanged();
            }
        }

        public ObservableCollection<CustomPin> CustomPins
        {
            get => _customPins;
            set
            {
                if (Equals(CustomPins, value))
                {
                    return;
                }

                _customPins = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// UserHasProducts and AreRegularTollsVisible are computed from this flag, so both are
        /// notified with it.
        /// </summary>
        public bool HasActiveTollItems
        {
            get => _hasActiveTollItems;
            set
            {
                if (_hasActiveTollItems == value)
                {
                    return;
                }

                _hasActiveTollItems = value;
                OnPropertyChanged(nameof(UserHasProducts));
                OnPropertyChanged(nameof(AreRegularTollsVisible));
                OnPropertyChanged(nameof(HasActiveTollItems));
            }
        }

        /// <summary>
        /// UserHasProducts and AreFlexTicketsVisible depend on this flag and are notified together
        /// with it.
        /// </summary>
        public bool HasFlexSubscription
        {
            get => _hasFlexSubscription;
            set
            {
                if (_hasFlexSubscription == value)
                {
                    return;
                }

                _hasFlexSubscription = value;
                OnPropertyChanged(nameof(UserHasProducts));
                OnPropertyChanged(nameof(AreFlexTicketsVisible));
                OnPropertyChanged(nameof(HasFlexSubscription));
            }
        }

        public string InformationBoxIcon
        {
            get => _informationBoxIcon;
            set
            {
                if (string.Equals(_informationBoxIcon, value, StringComparison.Ordinal))
                {
                    return;
                }

                _informationBoxIcon = value;
                OnPropertyChanged();
            }
        }

        public string InformationBoxText
        {
            get => _informationBoxText;
            set
            {
                if (string.Equals(_informationBoxText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _informationBoxText = value;
                OnPropertyChanged();
            }
        }

        public bool IsAddressSelectionVisible
        {
            get => _isAddressSelectionVisible;
            set
            {
                if (_isAddressSelectionVisible == value)
                {
                    return;
                }

                _isAddressSelectionVisible = value;
                OnPropertyChanged();
            }
        }

        public bool IsTollRequired
        {
            get => _isTollRequired;
            set
            {
                if (_isTollRequired == value)
                {
                    return;
                }

                _isTollRequired = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<LocationModel> LastAddresses
        {
            get => _lastAddresses;
            set
            {
                if (Equals(LastAddresses, value))
                {
                    return;
                }

                _lastAddresses = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand LinkBuyNowCommand
        {
            get => _linkBuyNowCommand;
            set
            {
                if (Equals(_linkBuyNowCommand, value))
                {
                    return;
                }

                _linkBuyNowCommand = value;
                OnPropertyChanged();
            }
        }

        public string NewRouteInfoText
        {
            get => _newRouteInfoText;
            set
            {
                if (string.Equals(_newRouteInfoText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _newRouteInfoText = value;
                OnPropertyChanged();
            }
        }

        public int NormalTime
        {
            get => _normalTime;
            set
            {
                if (_normalTime == value)
                {
                    return;
                }

                _normalTime = value;
                OnPropertyChanged();
            }
        }

        public RouteNotificationModel NotificationDetails
        {
            get => _notificationDetails;
            set
            {
                if (Equals(_notificationDetails, value))
                {
                    return;
                }

                _notificationDetails = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand OpenNotificationSettings
        {
            get => _openNotificationSettings;
            set
            {
                if (Equals(_openNotificationSettings, value))
                {
                    return;
                }

                _openNotificationSettings = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Replacing the collection can change ShowRestAreaECharging, which checks its Count.
        /// </summary>
        public ObservableCollection<ParkingInfoModel> ParkingInfoEStations
        {
            get => _parkingInfoEStations;
            set
            {
                if (Equals(ParkingInfoEStations, value))
                {
                    return;
                }

                _parkingInfoEStations = value;
                OnPropertyChanged(nameof(ShowRestAreaECharging));
                OnPropertyChanged();
            }
        }

        public DelegateCommand<ParkingInfoModel> ParkingInfoNavigationCommand
        {
            get => _parkingInfoNavigationCommand;
            set
            {
                if (Equals(ParkingInfoNavigationCommand, value))
                {
                    return;
                }

                _parkingInfoNavigationCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Replacing the collection can change ShowRestAreas, which checks its Count.
        /// </summary>
        public ObservableCollection<ParkingInfoModel> ParkingInfoRestArea
        {
            get => _parkingInfoRestArea;
            set
            {
                if (Equals(ParkingInfoRestArea, value))
                {
                    return;
                }

                _parkingInfoRestArea = value;
                OnPropertyChanged(nameof(ShowRestAreas));
                OnPropertyChanged();
            }
        }

        public bool ReadOnlyMode
        {
            get => _readOnlyMode;
            set
            {
                if (_readOnlyMode == value)
                {
                    return;
                }

                _readOnlyMode = value;
                OnPropertyChanged();
            }
        }

        public string RouteComparingResultText
        {
            get => _routeComparingResultText;
            set
            {
                if (string.Equals(_routeComparingResultText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _routeComparingResultText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// IsCurrentUserLocationUsed is computed from this model's endpoints, so it is notified
        /// whenever the model instance is replaced.
        /// </summary>
        public RouteModel RouteDetails
        {
            get => _routeDetails;
            set
            {
                if (Equals(_routeDetails, value))
                {
                    return;
                }

                _routeDetails = value;
                OnPropertyChanged(nameof(IsCurrentUserLocationUsed));
                OnPropertyChanged();
            }
        }

        public DelegateCommand SaveRouteInformationCommand
        {
            get => _saveRouteInformationCommand;
            set
            {
                if (Equals(_saveRouteInformationCommand, value))
                {
                    return;
                }

                _saveRouteInformationCommand = value;
                OnPropertyChanged();
            }
        }

        public string SavedRouteInfoText
        {
            get => _savedRouteInfoText;
            set
            {
                if (string.Equals(_savedRouteInfoText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _savedRouteInfoText = value;
                OnPropertyChanged();
            }
        }

        public bool ShowBottomSheetNotifications
        {
            get => _showBottomSheetNotifications;
            set
            {
                if (_showBottomSheetNotifications == value)
                {
                    return;
                }

                _showBottomSheetNotifications = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand<ParkingInfoModel> ShowRestAreaDetailsCommand
        {
            get => _showRestAreaDetailsCommand;
            set
            {
                if (Equals(ShowRestAreaDetailsCommand, value))
                {
                    return;
                }

                _showRestAreaDetailsCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True only when data is shown, there is at least one message, and the computed trip
        /// rather than the original route is selected. For example, with ShowData true, 3 messages
        /// and IsOriginalRouteSelected true, the result is false.
        /// </summary>
        public bool ShowTraffic
        {
            get
            {
                if (ShowData)
                {
                    if (TrafficMessages?.Count > 0)
                    {
                        return !IsOriginalRouteSelected;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Same rule as ShowTraffic, applied to the webcam collection.
        /// </summary>
        public bool ShowWebcams
        {
            get
            {
                if (ShowData)
                {
                    if (WebCams?.Count > 0)
                    {
                        return !IsOriginalRouteSelected;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Same rule as ShowTraffic, applied to the rest area collection.
        /// </summary>
        public bool ShowRestAreas
        {
            get
            {
                if (ShowData)
                {
                    if (ParkingInfoRestArea?.Count > 0)
                    {
                        return !IsOriginalRouteSelected;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Adds one further condition to the ShowTraffic rule: the onboarding settings must report
        /// an electric vehicle. Without one, charging stations stay hidden even when the list has
        /// entries.
        /// </summary>
        public bool ShowRestAreaECharging
        {
            get
            {
                if (_settings.Onboarding().HasElectricVehicle && ShowData)
                {
                    if (ParkingInfoEStations?.Count > 0)
                    {
                        return !IsOriginalRouteSelected;
                    }
                }

                return false;
            }
        }

        public DelegateCommand StartNavigationCommand
        {
            get => _startNavigationCommand;
            set
            {
                if (Equals(_startNavigationCommand, value))
                {
                    return;
                }

                _startNavigationCommand = value;
                OnPropertyChanged();
            }
        }

        public int TrafficDelay
        {
            get => _trafficDelay;
            set
            {
                if (_trafficDelay == value)
                {
                    return;
                }

                _trafficDelay = value;
                OnPropertyChanged();
            }
        }

        public Style TrafficEventSign
        {
            get => _trafficEventSign;
            set
            {
                if (Equals(_trafficEventSign, value))
                {
                    return;
                }

                _trafficEventSign = value;
                OnPropertyChanged();
            }
        }

        public string TrafficMessageMainIcon
        {
            get => _trafficMessageMainIcon;
            set
            {
                if (string.Equals(_trafficMessageMainIcon, value, StringComparison.Ordinal))
                {
                    return;
                }

                _trafficMessageMainIcon = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<TrafficModel> TrafficMessages
        {
            get => _trafficMessages;
            set
            {
                if (Equals(TrafficMessages, value))
                {
                    return;
                }

                _trafficMessages = value;
                OnPropertyChanged(nameof(ShowTraffic));
                OnPropertyChanged();
            }
        }

        public int TrafficNotificationCount
        {
            get => _trafficNotificationCount;
            set
            {
                if (_trafficNotificationCount == value)
                {
                    return;
                }

                _trafficNotificationCount = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<TripModel> Trips
        {
            get => _trips;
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

        public ObservableCollection<WebCamModel> WebCams
        {
            get => _webCams;
            set
            {
                if (Equals(WebCams, value))
                {
                    return;
                }

                _webCams = value;
                OnPropertyChanged(nameof(ShowWebcams));
                OnPropertyChanged();
            }
        }

        public int WebcamCount
        {
            get => _webcamCount;
            set
            {
                if (_webcamCount == value)
                {
                    return;
                }

                _webcamCount = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Read directly from the bootstrapper on every get, and never announced through a change
        /// notification.
        /// </summary>
        public bool WebCamsInitialized => _bootstrapper.AppInitState.WebCamsInitialized;

        /// <summary>
        /// GootToKnowStyle is chosen from this flag, so it is notified along with it.
        /// </summary>
        public bool UserNeedsTolls
        {
            get => _userNeedsTolls;
            set
            {
                if (_userNeedsTolls == value)
                {
                    return;
                }

                _userNeedsTolls = value;
                OnPropertyChanged(nameof(GootToKnowStyle));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True when either toll products or flex subscriptions were found by
        /// InitializeGoodToKnowAsync.
        /// </summary>
        public bool UserHasProducts => HasActiveTollItems || HasFlexSubscription;

        /// <summary>
        /// Toggled by SwitchProductVisibilityState. The arrow icon, button text and both product
        /// list flags are derived from it and are notified here.
        /// </summary>
        public bool ShowProducts
        {
            get => _showProducts;
            set
            {
                if (_showProducts == value)
                {
                    return;
                }

                _showProducts = value;
                OnPropertyChanged(nameof(ProductsButtonArrowIconSource));
                OnPropertyChanged(nameof(ProductsButtonText));
                OnPropertyChanged(nameof(AreRegularTollsVisible));
                OnPropertyChanged(nameof(AreFlexTicketsVisible));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Down arrow while products are collapsed, up arrow while they are expanded.
        /// </summary>
        public string ProductsButtonArrowIconSource
        {
            get
            {
                if (!ShowProducts)
                {
                    return "BRIDATOR.FENREVO.Unterwegs.Common.Resources.chevron_down_2.svg";
                }

                return "BRIDATOR.FENREVO.Unterwegs.Common.Resources.chevron_up_2.svg";
            }
        }

        /// <summary>
        /// Button text comes from the resource keys ShowProducts and HideProducts, chosen by the
        /// current state.
        /// </summary>
        public string ProductsButtonText
        {
            get
            {
                if (!ShowProducts)
                {
                    return TranslationHelper.GetResource("ShowProducts");
                }

                return TranslationHelper.GetResource("HideProducts");
            }
        }

        public DelegateCommand SwitchProductVisibilityState
        {
            get => _switchProductVisibilityState;
            set
            {
                if (Equals(_switchProductVisibilityState, value))
                {
                    return;
                }

                _switchProductVisibilityState = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Looks up an application resource style each time it is read: the warning card style
        /// while UserNeedsTolls is true, otherwise the good card style.
        /// </summary>
        public Style GootToKnowStyle
        {
            get
            {
                if (!UserNeedsTolls)
                {
                    return (Style)CommonHelper.GetResource("StandardMessageCardGood");
                }

                return (Style)CommonHelper.GetResource("StandardMessageCardWarning");
            }
        }

        /// <summary>
        /// Regular tolls are listed only when products are expanded and at least one matching toll
        /// product was found.
        /// </summary>
        public bool AreRegularTollsVisible => ShowProducts && HasActiveTollItems;

        /// <summary>
        /// Flex tickets are listed only when products are expanded and at least one flex
        /// subscription was found.
        /// </summary>
        public bool AreFlexTicketsVisible => ShowProducts && HasFlexSubscription;

        public DelegateCommand<RoutePoint?> OpenSearchPageCommand
        {
            get => _openSearchPageCommand;
            set
            {
                if (Equals(OpenSearchPageCommand, value))
                {
                    return;
                }

                _openSearchPageCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True if either endpoint was created from the device location. A null RouteDetails or
        /// null endpoints give false.
        /// </summary>
        public bool IsCurrentUserLocationUsed
        {
            get
            {
                if (RouteDetails?.DestinationFrom?.IsCurrentUserLocation == true || RouteDetails?.DestinationTo?.IsCurrentUserLocation == true)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Showing the error card hides all data sections through ShowData, so the same dependents
        /// as in IsRouteLoading are notified here.
        /// </summary>
        public bool IsErrorCardVisible
        {
            get => _isErrorCardVisible;
            set
            {
                if (_isErrorCardVisible == value)
                {
                    return;
                }

                _isErrorCardVisible = value;
                OnPropertyChanged(nameof(ShowData));
                OnPropertyChanged(nameof(ShowTraffic));
                OnPropertyChanged(nameof(ShowWebcams));
                OnPropertyChanged(nameof(ShowRestAreas));
                OnPropertyChanged(nameof(ShowRestAreaECharging));
                OnPropertyChanged(nameof(DataRowSpan));
                OnPropertyChanged(nameof(IsErrorCardVisible));
            }
        }

        /// <summary>
        /// For example, with IsRouteLoading false, a trip set and IsErrorCardVisible false, the
        /// result is true; any one of these failing hides the data.
        /// </summary>
        public bool ShowData => !IsRouteLoading && CurrentTrip != null && !IsErrorCardVisible;

        /// <summary>
        /// Returns 2 whenever ShowData is false and 1 while data is shown.
        /// </summary>
        public int DataRowSpan
        {
            get
            {
                if (!ShowData)
                {
                    return 2;
                }

                return 1;
            }
        }

        /// <summary>
        /// Set once per navigation in OnNavigatedTo and not recalculated when the trip is reloaded.
        /// </summary>
        public bool HasQuickerRouteAvailable
        {
            get => _hasQuickerRouteAvailable;
            set
            {
                if (_hasQuickerRouteAvailable == value)
                {
                    return;
                }

                _hasQuickerRouteAvailable = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// ShowData and DataRowSpan do not read this flag, so only the four section flags are
        /// notified here.
        /// </summary>
        public bool IsOriginalRouteSelected
        {
            get => _isOriginalRouteSelected;
            set
            {
                if (_isOriginalRouteSelected == value)
                {
                    return;
                }

                _isOriginalRouteSelected = value;
                OnPropertyChanged(nameof(ShowTraffic));
                OnPropertyChanged(nameof(ShowWebcams));
                OnPropertyChanged(nameof(ShowRestAreas));
                OnPropertyChanged(nameof(ShowRestAreaECharging));
                OnPropertyChanged(nameof(IsOriginalRouteSelected));
            }
        }

        public DelegateCommand ShowOriginalRouteCommand
        {
            get => _showOriginalRouteCommand;
            set
            {
                if (Equals(_showOriginalRouteCommand, value))
                {
                    return;
                }

                _showOriginalRouteCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand ShowFastestRouteCommand
        {
            get => _showFastestRouteCommand;
            set
            {
                if (Equals(_showFastestRouteCommand, value))
                {
                    return;
                }

                _showFastestRouteCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Runs each time the page appears: it hides any open bottom sheet, then subscribes to the
        /// two events again.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();

            IsBottomSheetVisible = false;

            // OnDisappearing unsubscribes both tokens, so each appearance subscribes exactly once.
            // Webcam events are handled on the main thread because they navigate. Origins other
            // than the two listed are ignored.
            _showWebCamBottomSheetContentEventToken = _eventAggregator.GetEvent<ShowWebCamPageContentEvent>().Subscribe(arguments =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        if (arguments?.Origin == ShowWebCamOrigin.DetailsPage)
                        {
                            await ShowWebCamDetailsAsync(arguments.SelectedModel, arguments.Models);
                        }
                        else if (arguments?.Origin == ShowWebCamOrigin.MapPage)
                        {
                            await ShowWebCamDetailsAsync(arguments.SelectedModel, arguments.Models);
                        }
                    }
                    catch (Exception exception)
                    {
                        _log.Error(exception.Message, exception);
                    }
                });
            });

            // Ignores the event until all three data sets are ready. A later event rechecks them,
            // and the first one that finds all three ready triggers one background load.
            _bootstrapperInitializedEventToken = _eventAggregator.GetEvent<ApplicationInitializedEvent>().Subscribe(async _ =>
            {
                if (!_wasInitializationEventTriggered)
                {
                    if (_bootstrapper.AppInitState.WebCamsInitialized &&
                        _bootstrapper.AppInitState.RestAreasInitialized &&
                        _bootstrapper.AppInitState.ChargingStationsInitialized)
                    {
                        _wasInitializationEventTriggered = true;
                        await Task.Run(LoadRouteAsync);
                    }
                }
            });

            // Ends the RouteDetailsPageLoading_FX measurement once the page has appeared.
            _performanceManager.Stop(PerformanceMetric.RouteDetailsPageLoading_FX);
        }

        /// <summary>
        /// Removes both handlers, so a hidden page neither opens webcam details nor starts a load
        /// when the app finishes initializing.
        /// </summary>
        public override void OnDisappearing()
        {
            base.OnDisappearing();

            _eventAggregator.GetEvent<ShowWebCamPageContentEvent>().Unsubscribe(_showWebCamBottomSheetContentEventToken);
            _eventAggregator.GetEvent<ApplicationInitializedEvent>().Unsubscribe(_bootstrapperInitializedEventToken);
        }

        /// <summary>
        /// async void override, so every failure is caught here and turned into the error card; an
        /// exception that escaped would not reach any caller.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                // Cleared first so that an error from an earlier visit does not hide the new load.
                IsErrorCardVisible = false;
                base.OnNavigatedTo(parameters);

                RoutePoint routePoint;
                parameters.GetValue<bool>("ShowLastAddresses");
                LocationModel location = parameters.GetValue<LocationModel>("Location");
                routePoint = parameters.GetValue<RoutePoint>("RoutePoint");
                // RouteModel is read on every navigation but used only while RouteDetails is still
                // null, so the first navigation to this view model supplies the route.
                var routeModel = parameters.GetValue<RouteModel>("RouteModel");
                var currentLocation = parameters.GetValue<LocationModel>("CurrentLocation");

                _savedRouteDetailsMode ??= parameters.GetValue<bool>("SavedRouteDetailsMode");

                // Later navigations back to this page, for example with a picked Location, keep
                // the route that is already being built and only add endpoints to it. If no route
                // was ever supplied, the next line throws and the catch shows the error card.
                if (RouteDetails == null)
                {
                    RouteDetails = routeModel;
                }

                ReadOnlyMode = _savedRouteDetailsMode == true;
                // Address selection stays visible while either endpoint is missing;
                // FetchTripInformationsAsync hides it once both are set.
                IsAddressSelectionVisible = RouteDetails.DestinationFrom == null || RouteDetails.DestinationTo == null;

                Title = _savedRouteDetailsMode == true ? _localizationResourceManager.GetValue(TranslationKeys.RouteDetails) : _localizationResourceManager.GetValue(TranslationKeys.TrafficQuery);

                IsEditButtonVisible = _savedRouteDetailsMode == true;

                IsRefreshButtonVisible = true;
                // Only a saved route can show a quicker alternative. TripInfo reporting
                // IsSameRoute as false or null both count, since only an exact true suppresses it;
                // in non-saved mode the flag is always false.
                HasQuickerRouteAvailable = RouteDetails?.TripInfo?.IsSameRoute != true && _savedRouteDetailsMode == true;

                // The saved addresses are loaded before any location is assigned, so
                // GetDestinationForLocation can reuse a saved entry when its LocationId matches.
                if (IsAddressSelectionVisible)
                {
                    await Task.Run(LoadLastAddresses);
                }

                // The device location is placed as origin before the passed location is handled,
                // so a passed location with RoutePoint.Any then falls through to the destination.
                if (currentLocation != null)
                {
                    await AssignLocationAsync(currentLocation, RoutePoint.Origin);
                }

                // A null or invalid location is ignored by AssignLocationAsync, so the route is
                // still loaded with whatever endpoints already exist.
                await AssignLocationAsync(location, routePoint);
                await LoadRouteAsync();
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
                IsErrorCardVisible = true;
            }
        }

        /// <summary>
        /// Needs both endpoints; with either missing it logs a warning and returns without setting
        /// the error card, leaving CurrentTrip as it was.
        /// </summary>
        private async Task FetchTripInformationsAsync()
        {
            if (RouteDetails?.DestinationFrom == null || RouteDetails?.DestinationTo == null)
            {
                _log.Warn("Cannot get trip information because the current location has null reference.");
                return;
            }

            IsAddressSelectionVisible = false;
            // Trips is cleared on the main thread before the route manager is called, so the list
            // is empty while the trip is being computed.
            Device.BeginInvokeOnMainThread(() =>
            {
                Trips = null;
            });

            // The route manager fills RouteDetails.TripInfo using the trip manager. Destinations
            // are allowed to be updated only outside saved route mode.
            await _routeManager.UpdateArrivalTimeAsync(RouteDetails, _tripManager, updateDestinations: _savedRouteDetailsMode != true);

            // A computed route without a trip shows the error card. A null TripInfo throws here
            // instead, and the catch in InitializeRouteDetails handles it.
            if (RouteDetails.TripInfo.TripModel == null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsErrorCardVisible = true;
                });
                return;
            }

            // The trip data is applied on the main thread because UpdateSelectedRouteAsync sets
            // many bound properties and collections.
            await Device.InvokeOnMainThreadAsync(UpdateSelectedRouteAsync);
        }

        private DestinationModel GetDestinationForLocation(LocationModel location)
        {
            // A saved address with the same LocationId is reused as it is. If none matches, or the
            // saved list was never loaded, a new destination is built. A current-location entry
            // gets the localized label and the arrow icon instead of bridator address.
            var destination = _savedAddresses?.FirstOrDefault(address => address.LocationId == location.LocationId);

            // UsageTimestamp is set to the current local time only for destinations built here;
            // reused saved entries keep their stored value.
            if (destination == null)
            {
                destination = new DestinationModel
                {
                    Address = location.IsUserLocation ? _localizationResourceManager.GetValue(TranslationKeys.CurrentLocationLabel) : location.Address,
                    LocationCoordinates = new LocationCoordinates { Latitude = location.Latitude, Longitude = location.Longitude },
                    LocationId = location.LocationId,
                    UsageTimestamp = DateTime.Now,
                    ImageSource = location.IsUserLocation ? "BRIDATOR.FENREVO.Unterwegs.Common.Resources.LocationArrow.svg" : string.Empty,
                    IsCurrentUserLocation = location.IsUserLocation
                };
            }

            return destination;
        }

        /// <summary>
        /// Flattens route id strings into a set of integers. For example, ["12#34", "7", "34"]
        /// gives {12, 34, 7}: the part with "#" is split and handled recursively, and the duplicate
        /// 34 is stored once.
        /// </summary>
        private HashSet<int> GetRouteIdsAsIntegerList(IEnumerable<string> routeIds)
        {
            var result = new HashSet<int>();

            // Null or empty input gives an empty set, which InitializeGoodToKnowAsync reads as no
            // special toll.
            if (routeIds == null || !routeIds.Any())
            {
                return result;
            }

            foreach (var routeId in routeIds)
            {
                if (routeId.Contains("#"))
                {
                    result.AddRange(GetRouteIdsAsIntegerList(routeId.Split("#")));
                    continue;
                }

                // Text that is not an integer, including the empty parts left by "12##34", is
                // logged and skipped, and the remaining ids are still returned.
                if (int.TryParse(routeId, out var tempId))
                {
                    result.Add(tempId);
                }
                else
                {
                    _log.Error("Invalid formatted string:{0}. String should only contain numbers or '#'", routeId);
                }
            }

            return result;
        }

        /// <summary>
        /// Sets InformationBoxText, UserNeedsTolls and the product lists from the current trip. A
        /// vignette need comes from IsTollRequired and a special toll need from the route ids of
        /// its toll stations. Owned products are checked only for a logged-in user; without login,
        /// any toll need gives a warning. It must run after UpdateTripDetailsAsync has set
        /// IsTollRequired.
        /// </summary>
        private async Task InitializeGoodToKnowAsync()
        {
            var loggedIntoDivi = _userInfoService.IsLoggedToDivi;

            // The ids are computed off the UI thread; a null trip or null toll station list gives
            // an empty set.
            var specialTolls = await Task.Run(() => GetRouteIdsAsIntegerList(CurrentTrip?.TollStations?.Select(x => x.RouteId)));
            bool isSpecialTollRequired = specialTolls.Any();

            // The case with neither returns just below with the no-toll text.
            bool vignetteOnly = IsTollRequired && !isSpecialTollRequired;
            bool specialTollOnly = !IsTollRequired && isSpecialTollRequired;
            bool vignetteAndSpecialToll = IsTollRequired && isSpecialTollRequired;

            // Reset on each run so a warning from an earlier trip does not remain when the new
            // trip needs nothing or is covered.
            UserNeedsTolls = false;

            if (isSpecialTollRequired == false && IsTollRequired == false)
            {
                InformationBoxText = TranslationHelper.GetResource(TranslationKeys.GoodToKnowNoTollRequired);
                return;
            }

            if (loggedIntoDivi)
            {
                var hasVignette = false;
                var hasSpecialToll = false;

                var soldProductModels = new List<SoldProductModel>();
                var vignettes = new List<SoldProductModel>();
                var specialTollsProducts = new List<SoldProductModel>();
                // Cleared before the fetch; subscriptions found below are added back on the main
                // thread one by one.
                ActiveFlexSubscriptions.Clear();

                // Products are fetched and split on the thread pool. SoldProductModel items are
                // collected, PostPayConfigModel items become flex subscriptions, and any other
                // item type is ignored. A null product list leaves the flags below at false.
                await Task.Run(async () =>
                {
                    var products = await _diviManager.GetSoldProductsAsync();
                    if (products != null)
                    {
                        foreach (var item in products)
                        {
                            if (item is SoldProductModel tolls)
                            {
                                soldProductModels.Add(tolls);
                                continue;
                            }

                            if (item is PostPayConfigModel postPay)
                            {
                                await Device.InvokeOnMainThreadAsync(() =>
                                {
                                    ActiveFlexSubscriptions.Add(postPay);
                                });
                            }
                        }

                        // A vignette counts as owned only when the trip needs one, so an unused
                        // vignette leaves hasVignette false.
                        hasVignette = IsTollRequired && soldProductModels.Exists(soldProduct => soldProduct.IsVignette);

                        // A product without RouteId is compared as 0, so it matches only if 0 is
                        // among the special toll ids.
                        hasSpecialToll = isSpecialTollRequired && soldProductModels.Exists(soldProduct => specialTolls.Contains(soldProduct.RouteId.GetValueOrDefault()));

                        vignettes.AddRange(soldProductModels.Where(x => x.IsVignette));
                        specialTollsProducts.AddRange(soldProductModels.Where(x => specialTolls.Contains(x.RouteId.GetValueOrDefault())));

                        // Both flags are bound to the UI and are set on the main thread.
                        await Device.InvokeOnMainThreadAsync(() =>
                        {
                            HasActiveTollItems = hasSpecialToll || hasVignette;
                            HasFlexSubscription = ActiveFlexSubscriptions.Any();
                        });
                    }
                });

                // With only a vignette needed, flex subscriptions are hidden even if some were
                // found, and only owned vignettes are listed.
                if (vignetteOnly)
                {
                    HasFlexSubscription = false;

                    if (hasVignette)
                    {
                        ActiveTolls.Init(vignettes);
                        InformationBoxText = string.Format(TranslationHelper.GetResource(TranslationKeys.GoodToKnowVariant2), TranslationHelper.GetResource(TranslationKeys.GoodToKnowVignette));
                    }
                    else
                    {
                        InformationBoxText = string.Format(TranslationHelper.GetResource(TranslationKeys.GoodToKnowVariant3), TranslationHelper.GetResource(TranslationKeys.GoodToKnowVignette));
                        UserNeedsTolls = true;
                    }
                }
                else if (specialTollOnly)
                {
                    // A flex subscription counts as cover for a special toll, so it turns the text
                    // into the covered variant even without a matching sold product.
                    if (hasSpecialToll || HasFlexSubscription)
                    {
                        ActiveTolls.Init(specialTollsProducts);

                        InformationBoxText = string.Format(TranslationHelper.GetResource(TranslationKeys.GoodToKnowVariant2), TranslationHelper.GetResource(TranslationKeys.GoodToKnowSpecialToll));
                    }
                    else
                    {
                        InformationBoxText = string.Format(TranslationHelper.GetResource(TranslationKeys.GoodToKnowVariant3), TranslationHelper.GetResource(TranslationKeys.GoodToKnowSpecialToll));
                        UserNeedsTolls = true;
                    }
                }
                else if (vignetteAndSpecialToll)
                {
                    // Lists every owned vignette and every product whose RouteId is among the
                    // needed special toll ids, whether or not both needs are covered.
                    ActiveTolls.Init(soldProductModels.Where(soldProduct => soldProduct.IsVignette || specialTolls.Contains(soldProduct.RouteId.GetValueOrDefault())));

                    // For example, owning a vignette but neither the special toll nor a flex
                    // subscription gives hasVignette true and hasSpecialToll false, so the
                    // Variant4 text is shown and UserNeedsTolls becomes true.
                    if (hasVignette && (hasSpecialToll || HasFlexSubscription))
                    {
                        InformationBoxText = string.Format(TranslationHelper.GetResource(TranslationKeys.GoodToKnowVariant2), TranslationHelper.GetResource(TranslationKeys.GoodToKnowVignetteAndToll));
                    }
                    else
                    {
                        InformationBoxText = string.Format(TranslationHelper.GetResource(TranslationKeys.GoodToKnowVariant4), TranslationHelper.GetResource(TranslationKeys.GoodToKnowVignetteAndToll));
                        UserNeedsTolls = true;
                    }
                }
            }
            else
            {
                // Without login no products can be checked, so every toll case is a warning with
                // the Variant1 text.
                UserNeedsTolls = true;

                if (vignetteOnly)
                {
                    InformationBoxText = string.Format(TranslationHelper.GetResource(TranslationKeys.GoodToKnowVariant1), TranslationHelper.GetResource(TranslationKeys.GoodToKnowVignette));
                }
                else if (specialTollOnly)
                {
                    InformationBoxText = string.Format(TranslationHelper.GetResource(TranslationKeys.GoodToKnowVariant1), TranslationHelper.GetResource(TranslationKeys.GoodToKnowSpecialToll));
                }
                else if (vignetteAndSpecialToll)
                {
                    InformationBoxText = string.Format(TranslationHelper.GetResource(TranslationKeys.GoodToKnowVariant1), TranslationHelper.GetResource(TranslationKeys.GoodToKnowVignetteAndToll));
                }
            }
        }

        /// <summary>
        /// Runs one complete load: it resets the loading and error state on the main thread,
        /// positions the map, fetches and applies the trip, then updates the webcam carousel with
        /// the WebCams list from UpdateTripDetailsAsync.
        /// </summary>
        private async Task InitializeRouteDetails()
        {
            try
            {
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    IsRouteLoading = true;
                    IsErrorCardVisible = false;
                });

                InitMap();
                await FetchTripInformationsAsync();

                await Device.InvokeOnMainThreadAsync(() =>
                {
                    InitializeWebCamRegions(WebCams);
                });
            }
            catch (Exception exception)
            {
                _log.Error(exception.Message, exception);
                // Any failure in map setup, the fetch or the carousel shows the error card instead
                // of propagating to LoadRouteAsync.
                Device.BeginInvokeOnMainThread(() => IsErrorCardVisible = true);
            }
            finally
            {
                // Queued in finally so loading ends on success, failure and early return alike.
                // After an early return with no trip, ShowData stays false anyway.
                Device.BeginInvokeOnMainThread(() => IsRouteLoading = false);
            }
        }

        /// <summary>
        /// Chooses the map view from the endpoints: with none it centres on the default location,
        /// with one it centres on that point, and with both it replaces CustomPins with a start pin
        /// and an end pin. In the first two cases CustomPins is left unchanged.
        /// </summary>
        private void InitMap()
        {
            var defaultLocation = _locationService.GetDefaultLocation().Location;
            var isDestinationFromNull = RouteDetails?.DestinationFrom == null;
            var isDestinationToNull = RouteDetails?.DestinationTo == null;

            if (isDestinationFromNull && isDestinationToNull)
            {
                CurrentMapPosition = new Position(defaultLocation.Latitude, defaultLocation.Longitude);
                return;
            }

            if (isDestinationFromNull || isDestinationToNull)
            {
                // The origin wins when set; the default-location fallback applies only if the set
                // endpoint returns no coordinates.
                var location = RouteDetails?.DestinationFrom?.GetLocation()
                                    ?? RouteDetails?.DestinationTo?.GetLocation()
                                    ?? new LocationCoordinates { Latitude = defaultLocation.Latitude, Longitude = defaultLocation.Longitude };

                CurrentMapPosition = new Position(location.Latitude, location.Longitude);
                return;
            }

            LocationCoordinates locationFrom = RouteDetails.DestinationFrom.GetLocation();
            LocationCoordinates locationTo = RouteDetails.DestinationTo.GetLocation();
            string labelFrom = RouteDetails.DestinationFrom.GetDestinationName();
            string labelTo = RouteDetails.DestinationTo.GetDestinationName();

            // The pins are built on the main thread because CustomPins is bound to the map. Both
            // icons are rendered from SVG at 128 by 128.
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomPins = new ObservableCollection<CustomPin>
                {
                    new CustomPin
                    {
                        Position = new Position(locationFrom.Latitude, locationFrom.Longitude),
                        Label = labelFrom,
                        Icon = _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.map_route_startpoint.svg", 128, 128)
                    },
                    new CustomPin
                    {
                        Position = new Position(locationTo.Latitude, locationTo.Longitude),
                        Label = labelTo,
                        Icon = _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.map_route_endpoint.svg", 128, 128)
                    }
                };
            });
        }

        /// <summary>
        /// Shows the webcams along the route in the carousel region of the page.
        /// </summary>
        private void InitializeWebCamRegions(IEnumerable<WebCamModel> webcams)
        {
            // Skipped while the page has not registered the region yet.
            if (_regionManager.Regions.ContainsRegionWithName("RouteWebCamCarouselView"))
            {
                // The webcam init state is passed as it is at this moment. When webcams finish
                // later, the first load started by ApplicationInitializedEvent calls this method
                // again with the new state.
                _regionManager.RequestNavigate("RouteWebCamCarouselView", "WebCamCarouselView", RegionNavigationCallback, new NavigationParameters
                {
                    { NavigationParameterNames.WebCamModels, webcams },
                    { NavigationParameterNames.WebCamClickable, true },
                    { NavigationParameterNames.WebCamShowCarouselTextIndicator, false },
                    { NavigationParameterNames.WebCamDetailsOrigin, ShowWebCamOrigin.DetailsPage },
                    { NavigationParameterNames.DataInitialized, _bootstrapper.AppInitState.WebCamsInitialized },
                    { NavigationParameterNames.WebCamEmptyText, TranslationKeys.NoCamsOnRoute },
                });
            }
        }

        /// <summary>
        /// Reads the cached destinations and publishes them as LastAddresses for the address
        /// picker; OnNavigatedTo runs it only while address selection is visible.
        /// </summary>
        private async Task LoadLastAddresses()
        {
            try
            {
                _savedAddresses = await _destinationManager.GetDestinationsFromCacheAsync();
                var lastAddresses = new List<LocationModel>();

                // Newest first by UsageTimestamp. If loading fails, the error is only logged and
                // LastAddresses keeps bridator previous value.
                foreach (var actualAddress in _savedAddresses.OrderByDescending(x => x.UsageTimestamp))
                {
                    // The LocationId is carried over, so choosing one of these entries lets
                    // GetDestinationForLocation find and reuse the saved destination.
                    lastAddresses.Add(new LocationModel(actualAddress.Address, actualAddress.LocationCoordinates.Latitude, actualAddress.LocationCoordinates.Longitude, actualAddress.LocationId));
                }

                // A new collection is assigned on the main thread, replacing the bound list as a
                // whole.
                await Device.InvokeOnMainThreadAsync(() => LastAddresses = new ObservableCollection<LocationModel>(lastAddresses));
            }
            catch (Exception exception)
            {
                _log.Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// Times the guarded load. The stop call also runs after the guard returns without running
        /// the load, and it does not run if the guard throws.
        /// </summary>
        private async Task LoadRouteAsync()
        {
            _performanceManager.Start(PerformanceMetric.RouteDetailsPageRouteLoading_DD);
            await _singleExecutionGuard.RunActionAsync(InitializeRouteDetails);
            _performanceManager.Stop(PerformanceMetric.RouteDetailsPageRouteLoading_DD);
        }

        /// <summary>
        /// Closes the bottom sheet and its notification content before navigating, and passes this
        /// page's type as OriginPageType to the details page.
        /// </summary>
        private async Task ShowWebCamDetailsAsync(WebCamModel model, IList<WebCamModel> models)
        {
            IsBottomSheetVisible = false;
            ShowBottomSheetNotifications = false;
            await NavigationService.NavigateAsync("WebCamDetailsPage", new NavigationParameters { { "PointOfInterest", model }, { "PointOfInterestNavigatorList", models }, { "OriginPageType", GetType() } });
        }

        /// <summary>
        /// Hands the route to the app navigation service, by address text when both endpoints have
        /// a non-blank address, otherwise by coordinates. IsRouteLoading hides the data sections
        /// during the call and is cleared in finally.
        /// </summary>
        private async Task StartNavigationAsync()
        {
            try
            {
                IsRouteLoading = true;

                if (!string.IsNullOrWhiteSpace(RouteDetails.DestinationFrom.Address) && !string.IsNullOrWhiteSpace(RouteDetails.DestinationTo.Address))
                {
                    await _appNavigationService.StartNavigationAsync(RouteDetails.DestinationFrom.Address, RouteDetails.DestinationTo.Address);
                }
                else
                {
                    var locationFrom = RouteDetails.DestinationFrom.GetLocation();
                    var locationTo = RouteDetails.DestinationTo.GetLocation();

                    await _appNavigationService.StartNavigationAsync(locationFrom.Latitude, locationFrom.Longitude, locationTo.Latitude, locationTo.Longitude);
                }
            }
            catch (BadLocationException exception)
            {
                // A BadLocationException is shown to the user as a snackbar with the bad route
                // text; any other exception is only logged.
                _log.Error(exception.Message, exception);
                this.HandleSnackBarMessage(TranslationHelper.GetResource(TranslationKeys.BadRouteErrorMessage));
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
        /// The original route is shown as a new, empty TripModel that carries only
        /// RouteDetails.OriginalCoordinates, and the computed route as the trip from TripInfo. A
        /// null TripInfo throws here.
        /// </summary>
        private async Task UpdateSelectedRouteAsync()
        {
            Trips = null;
            CurrentTrip = IsOriginalRouteSelected ? new TripModel() : RouteDetails.TripInfo.TripModel;

            if (IsOriginalRouteSelected)
            {
                CurrentTrip.OriginalCoordinates = RouteDetails.OriginalCoordinates;
            }

            // Only the computed trip is marked selected; the placeholder for the original route is
            // not.
            CurrentTrip.IsSelected = !IsOriginalRouteSelected;

            // Details are applied before Trips is set, so the trip list reappears only after the
            // collections and toll text match the new trip.
            await UpdateTripDetailsAsync();

            var trips = new List<TripModel>
            {
                CurrentTrip
            };

            Trips = new ObservableCollection<TripModel>(trips);
        }

        /// <summary>
        /// Copies the selected trip's data into the bound properties; nothing happens when
        /// CurrentTrip is null. Null lists on the trip become empty collections.
        /// </summary>
        private async Task UpdateTripDetailsAsync()
        {
            if (CurrentTrip != null)
            {
                var parkingInfos = CurrentTrip.ParkingInfos ?? Enumerable.Empty<ParkingInfoModel>();
                if (parkingInfos != null)
                {
                    var motorwayStations = new List<ParkingInfoModel>();
                    var chargingStations = new List<ParkingInfoModel>();

                    // Parking entries are split by POIType off the UI thread; entries of any other
                    // type appear in neither list.
                    await Task.Run(() =>
                    {
                        motorwayStations.AddRange(parkingInfos.Where(x => x.POIType == PointOfInterestType.MotorwayStation));
                        chargingStations.AddRange(parkingInfos.Where(x => x.POIType == PointOfInterestType.ChargingStation));
                    });

                    ParkingInfoRestArea = new ObservableCollection<ParkingInfoModel>(motorwayStations);
                    ParkingInfoEStations = new ObservableCollection<ParkingInfoModel>(chargingStations);
                }

                TrafficMessages = new ObservableCollection<TrafficModel>(CurrentTrip.TrafficMessages ?? Enumerable.Empty<TrafficModel>());
                WebCams = new ObservableCollection<WebCamModel>(CurrentTrip.Webcams ?? Enumerable.Empty<WebCamModel>());

                // Durations are truncated to whole minutes, so an ExpectedDelay of 12 minutes 54
                // seconds is shown as 12.
                TrafficDelay = (int)CurrentTrip.ExpectedDelay.TotalMinutes;
                NormalTime = (int)CurrentTrip.TravelTime.TotalMinutes;
                TrafficNotificationCount = CurrentTrip.NumberOfEvents;
                IsTollRequired = CurrentTrip.IsTollRequired;

                // One event uses its own icon, or the default if it has none; more than one uses
                // the default. With no events, TrafficMessageMainIcon keeps its previous value.
                if (CurrentTrip.NumberOfEvents == 1)
                {
                    TrafficMessageMainIcon = TrafficMessages.FirstOrDefault()?.Icon ?? _notificationDefaultIcon;
                }
                else if (CurrentTrip.NumberOfEvents > 1)
                {
                    TrafficMessageMainIcon = _notificationDefaultIcon;
                }

                // Starts from the pins already on the map, which after InitMap are the start and
                // end pins, and adds a 72 by 72 pin for each traffic message at its
                // KmFromPosition.
                var pointsOnMap = new List<CustomPin>(CustomPins);

                foreach (TrafficModel trafficModel in TrafficMessages)
                {
                    pointsOnMap?.Add(new CustomPin
                    {
                        Position = trafficModel.KmFromPosition,
                        Label = trafficModel.GetHashCode().ToString(),
                        Icon = _mapDrawingService.SvgToPngToByteArray(trafficModel.Icon, 72, 72)
                    });
                }

                CustomPins = new ObservableCollection<CustomPin>(pointsOnMap);
                WebcamCount = WebCams?.Count() ?? 0;
                // Runs after IsTollRequired and CurrentTrip are set, because the toll evaluation
                // reads both.
                await InitializeGoodToKnowAsync();

                // Compares the saved route's road sections with the new trip's. The texts are
                // fixed English strings and are not taken from the translation resources.
                RouteComparingResultText = RouteDetails.TripInfo.IsSameRoute ? "Same" : "Different";
                SavedRouteInfoText = "Saved route: " + GetRouteDescription(RouteDetails?.RoadSections);
                NewRouteInfoText = "New route: " + GetRouteDescription(CurrentTrip.RoadSections);
            }
        }

        /// <summary>
        /// Joins the road sections into one line. For example, a section with RoadName A1,
        /// Direction N, FromKm 10 and ToKm 25 becomes "A1-N(10|25) ", including the trailing space.
        /// </summary>
        private string GetRouteDescription(IEnumerable<RoadSectionModel> roadSections)
        {
            if (roadSections == null)
            {
                return "No information";
            }

            if (!roadSections.Any())
            {
                return "No road sections";
            }

            var routeDesciption = new StringBuilder();

            foreach (var roadSection in roadSections)
            {
                const string routeSectionFormat = "{0}-{1}({2}|{3}) ";
                routeDesciption.Append(string.Format(routeSectionFormat, roadSection.RoadName, roadSection.Direction, roadSection.FromKm, roadSection.ToKm));
            }

            return routeDesciption.ToString();
        }

        /// <summary>
        /// Opens address selection for one endpoint. Origin or Destination preselects the current
        /// address of that endpoint; any other point opens the search with nothing preset.
        /// </summary>
        private async Task OpenSearchPage(RoutePoint routePoint)
        {
            try
            {
                LocationModel location = null;
                DestinationModel destination = null;

                switch (routePoint)
                {
                    case RoutePoint.Origin:
                        destination = RouteDetails.DestinationFrom;
                        break;
                    case RoutePoint.Destination:
                        destination = RouteDetails.DestinationTo;
                        break;
                }

                if (destination != null)
                {
                    // A null LocationCoordinates on the endpoint throws here, and the catch below
                    // logs it without navigating.
                    location = new LocationModel(destination.Address, destination.LocationCoordinates.Latitude, destination.LocationCoordinates.Longitude, destination.LocationId);
                }

                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    // Picking the device location is offered only for the origin and only outside
                    // saved route mode. The mode and RoutePoint are sent along so that
                    // OnNavigatedTo can assign the picked address when this page is shown again.
                    var parameters = new NavigationParameters
                    {
                        { "AllowLocationSelection", routePoint == RoutePoint.Origin && _savedRouteDetailsMode != true },
                        { "ShowLastAddresses", true },
                        { "SavedRouteDetailsMode", _savedRouteDetailsMode },
                        { "RoutePoint", routePoint },
                        { "Title", Title },
                    };

                    // An endpoint that came from the device location is not sent as Location, so
                    // the search opens without it.
                    if (destination != null && !destination.IsCurrentUserLocation)
                    {
                        parameters.Add("Location", location);
                    }

                    await NavigationService.NavigateAsync("AddressSelectionPage", parameters);
                });
            }
            catch (Exception exception)
            {
                _log.Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// Places a picked location on the route. Invalid locations, locations without an address
        /// unless they are the device location, and a missing route are ignored.
        /// </summary>
        private async Task AssignLocationAsync(LocationModel location, RoutePoint routePoint)
        {
            if (location == null || !location.IsValid || (!location.IsValidWithAddress && !location.IsUserLocation) || RouteDetails == null)
            {
                return;
            }

            // A LocationId already used by either endpoint is rejected with a snackbar, even when
            // it is chosen again for the same endpoint.
            if (location.LocationId == RouteDetails.DestinationFrom?.LocationId || location.LocationId == RouteDetails.DestinationTo?.LocationId)
            {
                this.HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.DuplicateAddressNotAllowed));
            }
            else if ((RouteDetails.DestinationFrom == null && routePoint == RoutePoint.Any) || routePoint == RoutePoint.Origin)
            {
                var destination = GetDestinationForLocation(location);
                // The endpoint is set on the main thread because the route model is bound to the
                // page.
                await Device.InvokeOnMainThreadAsync(() => RouteDetails.DestinationFrom = destination);
            }
            else if ((RouteDetails.DestinationTo == null && routePoint == RoutePoint.Any) || routePoint == RoutePoint.Destination)
            {
                var destination = GetDestinationForLocation(location);
                await Device.InvokeOnMainThreadAsync(() => RouteDetails.DestinationTo = destination);
            }
            else
            {
                // Reached only for Any when both endpoints are already set; the location is logged
                // and the route stays unchanged.
                _log.Error("Failed to assign location with address " + location.Address);
            }
        }
    }
}
