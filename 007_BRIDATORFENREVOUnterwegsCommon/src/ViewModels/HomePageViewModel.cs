/*
 * Drives the home tab: on appearing it subscribes to events and login changes, then either
 * rebuilds every home block or reloads only those the application state manager marks as needing a
 * refresh. A full rebuild first loads the emergency-message and destination regions directly. It
 * then fills two action queues and runs the first step; after that, each
 * RegionContentRefreshedEvent runs one more step, so region navigations happen one after another,
 * with the static pass before the latest-data pass. A semaphore makes refresh requests from
 * appearing, app activation, MainPageRefreshEvent and pull-to-refresh run one at a time. The class
 * also shows a product-details bottom sheet and a delayed traffic-query tooltip, and starts route
 * queries, wallet downloads and settings navigation.
 */
using BRIDATOR.FENREVO.CommonLibraries.Matomo;
using BRIDATOR.FENREVO.Unterwegs.Common.Constants;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Exceptions;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Prism;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions;
using Prism.Services;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.ViewModels
{
    [Description("Main page")]
    public class HomePageViewModel : ViewModelBase, IActiveAware
    {
        /// <summary>
        /// First-pass steps of the home-block chain; each entry navigates one region with
        /// navigateWithoutLoadingLatestData set to true. One entry is dequeued per
        /// NavigateToNextRegions call.
        /// </summary>
        private readonly ConcurrentQueue<Action> _firstNavigationActions = new ConcurrentQueue<Action>();
        /// <summary>
        /// Region key to navigation action, filled once in the constructor; the bool argument is
        /// passed on as navigateWithoutLoadingLatestData. InitializeHomeBlocks looks up exactly
        /// these keys.
        /// </summary>
        private readonly Dictionary<string, Action<bool>> _regions = new Dictionary<string, Action<bool>>();
        /// <summary>
        /// Second-pass steps, with the flag set to false; they are dequeued only once the first
        /// queue is empty.
        /// </summary>
        private readonly ConcurrentQueue<Action> _secondNavigationActions = new ConcurrentQueue<Action>();
        /// <summary>
        /// Initial count 1, so only one InitializeRegionsAsync body runs at a time and later
        /// callers wait their turn.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);
        private readonly IApplicationStateManager _applicationStateManager;
        private readonly IDeviceSettingsManager _deviceSettingsManager;
        private readonly IPermissions _permissions;
        private readonly ILocationService _locationService;
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly IPerformanceManager _performanceManager;
        private readonly IRegionManager _regionManager;
        private readonly IDiviManager _diviManager;
        private readonly ICiviManager _civiManager;
        private readonly IUserInfoService _userInfoService;
        /// <summary>
        /// Tokens kept from InitSubscriptions so that OnDisappearing can unsubscribe the same
        /// handlers.
        /// </summary>
        private SubscriptionToken _applicationActivatedEventToken;
        private SubscriptionToken _mainPageRefreshEventToken;
        private SubscriptionToken _regionHasBeenNavigatedEventToken;
        private SubscriptionToken _showProductBottomSheetContentEventToken;
        /// <summary>
        /// Lets a pending tooltip delay be abandoned. It is replaced on each InitializeQueryTooltip
        /// call and cancelled and cleared in OnDisappearing.
        /// </summary>
        private CancellationTokenSource _queryTooltipCancellationTokenSource;
        private bool _IsActive;
        private bool _IsUserLoggedIn;
        private bool _IsRefreshing;
        private bool _IsRefreshViewRefreshing;
        private bool _IsFeedbackTileVisible;
        private bool _IsQueryTooltipVisible;
        private DelegateCommand<string> _ProductDetailsViewDownloadWalletFileCommand;
        private DelegateCommand _OpenSettingsCommand;
        private DelegateCommand _AdHocRequestCommand;
        private DelegateCommand _ProductDetailsViewOpenShopCommand;
        private DelegateCommand _OpenFeedbackFormCommand;
        private DelegateCommand _DismissTooltipCommand;
        private DelegateCommand _RefreshPageCommand;
        private ProductModel _SelectedProductDetails;
        private bool _ShowProductDetailsBottomSheet;

        public HomePageViewModel(ILoggerProxy log, INavigationServiceProxy navigationService, IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator, IThemeService themeService,
            IRegionManager regionManager, IDiviManager diviManager, ICiviManager civiManager, IBrowserProxy browserProxy,
            ISettings settings, IAccessibilityService accessibilityService, IUserInfoService userInfoService, 
            IApplicationStateManager applicationStateManager, IPerformanceManager performanceManager, IPageDialogService pageDialogService,
            IDeviceSettingsManager deviceSettingsManager, IPermissions permissions, ILocationService locationService,
            LocalizationResourceManager localizationResourceManager) : base(
            log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings, browserProxy, pageDialogService)
        {
            _applicationStateManager = applicationStateManager;
            _regionManager = regionManager;
            _diviManager = diviManager;
            _civiManager = civiManager;
            _userInfoService = userInfoService;
            _performanceManager = performanceManager;
            _deviceSettingsManager = deviceSettingsManager;
            _permissions = permissions;
            _locationService = locationService;
            _localizationResourceManager = localizationResourceManager;

            ProductDetailsViewOpenShopCommand = new DelegateCommand(async () => await OpenFenrevoShopAsync());
            ProductDetailsViewDownloadWalletFileCommand = new DelegateCommand<string>(ProductDetailsViewDownloadWalletFileCommandExecuted);
            OpenSettingsCommand = new DelegateCommand(OpenSettingsCommandExecuted);
            AdHocRequestCommand = new DelegateCommand(async () => await OnAdHocRequestCommandExecutedAsync());
            OpenFeedbackFormCommand = new DelegateCommand(async () => await _browserProxy.OpenAsync("https://forms.office.com/e/FeedbackFormId"));
            // Clears the refresh-view flag first, then forces a full rebuild whatever state the
            // Main state machine is in.
            RefreshPageCommand = new DelegateCommand(async () => { IsRefreshViewRefreshing = false; await InitializeRegionsAsync(true); });
            // Only hides the tooltip; the ShowTrafficQueryTooltip setting is cleared when the
            // tooltip is shown, not here.
            DismissTooltipCommand = new DelegateCommand(() => { IsQueryTooltipVisible = false; });

            // "Routes" and "Products" are plain string keys, while news uses RegionNames;
            // InitializeHomeBlocks must look them up with the same strings. Dictionary.Add throws
            // on a duplicate key.
            _regions.Add("Routes", (flag) => NavigateToRoutes(flag));
            _regions.Add("Products", (flag) => NavigateToTollProducts(flag));
            _regions.Add(RegionNames.FenrevoNews, (flag) => NavigateToNews(flag));
        }

        #region -- Public events --

        /// <summary>
        /// Raised from the OnPropertyChanged override each time IsActive actually changes value.
        /// </summary>
        public event EventHandler IsActiveChanged;

        #endregion

        #region -- Public properties --

        /// <summary>
        /// An equal value raises nothing. A real change goes through the OnPropertyChanged
        /// override, which also prepares the page and raises IsActiveChanged.
        /// </summary>
        public bool IsActive
        {
            get => _IsActive;
            set
            {
                if (_IsActive != value)
                {
                    _IsActive = value;
                    OnPropertyChanged(nameof(IsActive));
                }
            }
        }

        public bool IsUserLoggedIn
        {
            get => _IsUserLoggedIn;
            set
            {
                if (_IsUserLoggedIn != value)
                {
                    _IsUserLoggedIn = value;
                    OnPropertyChanged(nameof(IsUserLoggedIn));
                }
            }
        }

        public bool IsRefreshing
        {
            get => _IsRefreshing;
            set
            {
                if (_IsRefreshing != value)
                {
                    _IsRefreshing = value;
                    OnPropertyChanged(nameof(IsRefreshing));
                }
            }
        }

        /// <summary>
        /// RefreshPageCommand sets this back to false before it starts the forced reload.
        /// </summary>
        public bool IsRefreshViewRefreshing
        {
            get => _IsRefreshViewRefreshing;
            set
            {
                if (_IsRefreshViewRefreshing != value)
                {
                    _IsRefreshViewRefreshing = value;
                    OnPropertyChanged(nameof(IsRefreshViewRefreshing));
                }
            }
        }

        public bool IsFeedbackTileVisible
        {
            get => _IsFeedbackTileVisible;
            set
            {
                if (_IsFeedbackTileVisible != value)
                {
                    _IsFeedbackTileVisible = value;
                    OnPropertyChanged(nameof(IsFeedbackTileVisible));
                }
            }
        }

        /// <summary>
        /// Set true by the delayed task in InitializeQueryTooltip; set false by
        /// DismissTooltipCommand and after an ad-hoc route query navigates.
        /// </summary>
        public bool IsQueryTooltipVisible
        {
            get => _IsQueryTooltipVisible;
            set
            {
                if (_IsQueryTooltipVisible != value)
                {
                    _IsQueryTooltipVisible = value;
                    OnPropertyChanged(nameof(IsQueryTooltipVisible));
                }
            }
        }

        public override bool PageIsTab => true;

        public DelegateCommand<string> ProductDetailsViewDownloadWalletFileCommand
        {
            get => _ProductDetailsViewDownloadWalletFileCommand;
            set
            {
                if (_ProductDetailsViewDownloadWalletFileCommand != value)
                {
                    _ProductDetailsViewDownloadWalletFileCommand = value;
                    OnPropertyChanged(nameof(ProductDetailsViewDownloadWalletFileCommand));
                }
            }
        }

        public DelegateCommand OpenSettingsCommand
        {
            get => _OpenSettingsCommand;
            set
            {
                if (_OpenSettingsCommand != value)
                {
                    _OpenSettingsCommand = value;
                    OnPropertyChanged(nameof(OpenSettingsCommand));
                }
            }
        }

        public DelegateCommand AdHocRequestCommand
        {
            get => _AdHocRequestCommand;
            set
            {
                if (_AdHocRequestCommand != value)
                {
                    _AdHocRequestCommand = value;
                    OnPropertyChanged(nameof(AdHocRequestCommand));
                }
            }
        }

        public DelegateCommand ProductDetailsViewOpenShopCommand
        {
            get => _ProductDetailsViewOpenShopCommand;
            set
            {
                if (_ProductDetailsViewOpenShopCommand != value)
                {
                    _ProductDetailsViewOpenShopCommand = value;
                    OnPropertyChanged(nameof(ProductDetailsViewOpenShopCommand));
                }
            }
        }

        public DelegateCommand OpenFeedbackFormCommand
        {
            get => _OpenFeedbackFormCommand;
            set
            {
                if (_OpenFeedbackFormCommand != value)
                {
                    _OpenFeedbackFormCommand = value;
                    OnPropertyChanged(nameof(OpenFeedbackFormCommand));
                }
            }
        }

        public DelegateCommand DismissTooltipCommand
        {
            get => _DismissTooltipCommand;
            set
            {
                if (_DismissTooltipCommand != value)
                {
                    _DismissTooltipCommand = value;
                    OnPropertyChanged(nameof(DismissTooltipCommand));
                }
            }
        }

        public DelegateCommand RefreshPageCommand
        {
            get => _RefreshPageCommand;
            set
            {
                if (_RefreshPageCommand != value)
                {
                    _RefreshPageCommand = value;
                    OnPropertyChanged(nameof(RefreshPageCommand));
                }
            }
        }

        /// <summary>
        /// Set by ShowProductDetails from ShowProductPageContentEvent; it becomes null when the
        /// event arguments are null.
        /// </summary>
        public ProductModel SelectedProductDetails
        {
            get => _SelectedProductDetails;
            set
            {
                if (_SelectedProductDetails != value)
                {
                    _SelectedProductDetails = value;
                    OnPropertyChanged(nameof(SelectedProductDetails));
                }
            }
        }

        public bool ShowProductDetailsBottomSheet
        {
            get => _ShowProductDetailsBottomSheet;
            set
            {
                if (_ShowProductDetailsBottomSheet != value)
                {
                    _ShowProductDetailsBottomSheet = value;
                    OnPropertyChanged(nameof(ShowProductDetailsBottomSheet));
                }
            }
        }

        /// <summary>
        /// True when no chain step is pending, which includes the state before any chain has been
        /// built.
        /// </summary>
        private bool NavigationFinished => _firstNavigationActions.IsEmpty && _secondNavigationActions.IsEmpty;

        #endregion

        #region -- Public methods --

        /// <summary>
        /// Each step runs in order, and an exception at any step is logged and skips the steps
        /// after it. Regions load first, then the login state, then the tooltip.
        /// </summary>
        public async Task InitializeMainPageAsync()
        {
            try
            {
                // The tile stays visible while the current Unix time is below the deadline: with a
                // deadline of 1000, now 999 shows it and now 1000 hides it.
                IsFeedbackTileVisible = DataTimeHelper.ToUnixTimeSeconds(DateTime.UtcNow) < _settings.Global().FeedbackTileDisappearingDeadlineUnixTime;
                await InitializeRegionsAsync();

                var isLoggedInToDivi = await _diviManager.IsUserLoggedInAsync();
                var isLoggedInToCivi = await _civiManager.IsUserLoggedInAsync();
                // Both backends must report a login; if either reports false, the page counts as
                // logged out.
                IsUserLoggedIn = isLoggedInToCivi && isLoggedInToDivi;

                InitializeQueryTooltip();
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// forceRefresh true always picks the full rebuild. The finally block stops the activity
        /// indicator, so a caller's indicator ends when this returns, even after an error.
        /// </summary>
        public async Task InitializeRegionsAsync(bool forceRefresh = false)
        {
            try
            {
                // Only the synchronous start of a chain is serialized here. Later queue steps run
                // from RegionContentRefreshedEvent handlers outside the semaphore.
                await _semaphore.WaitAsync();
                if (forceRefresh || _applicationStateManager.GetState(StateMachineNames.Main)
                    == ApplicationMachineState.RefreshRequired)
                {
                    // The Main state machine asks for a full refresh, so all blocks go through the
                    // queued two-pass chain.
                    RefreshAllHomeBlocks();
                }
                else
                {
                    // Otherwise only selected blocks reload directly, without the queues.
                    RefreshUpdatedHomeBlocks();
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
            finally
            {
                _semaphore.Release();
                StopActivityIndicator();
            }
        }

        /// <summary>
        /// async void: every exception is caught here, because nothing awaits this method. The
        /// splash metric stops and the main-page metric starts before any work.
        /// </summary>
        public override async void OnAppearing()
        {
            try
            {
                _performanceManager.Stop(PerformanceMetric.SplashScreenLoading_FX);
                _performanceManager.Start(PerformanceMetric.MainPageLoading_FX);

                await StartActivityIndicator();

                _deviceSettingsManager.PushNotificationPermissionGranted();

                base.OnAppearing();

                IsGestureEnabled = true;

                // Subscribing before InitializeMainPageAsync ensures that a
                // RegionContentRefreshedEvent following the first region navigation is already
                // handled. Without it, the chain would stop after one step.
                InitSubscriptions();

                await InitializeMainPageAsync();

                // Reached only on the success path; if an exception occurs, the main-page metric
                // is not stopped here.
                _performanceManager.Stop(PerformanceMetric.MainPageLoading_FX);
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
            finally
            {
                // Also covers exceptions thrown before InitializeRegionsAsync, whose own finally
                // block stops the indicator too.
                StopActivityIndicator();
            }
        }

        #endregion

        /// <summary>
        /// Removes every handler added by InitSubscriptions, so events raised while the tab is
        /// hidden trigger no refresh. Cancelling the tooltip delay means the tooltip never appears,
        /// and the setting stays true for the next appearing.
        /// </summary>
        public override void OnDisappearing()
        {
            base.OnDisappearing();
            IsGestureEnabled = false;

            _eventAggregator.GetEvent<ShowProductPageContentEvent>().Unsubscribe(_showProductBottomSheetContentEventToken);
            _eventAggregator.GetEvent<ApplicationActivatedEvent>().Unsubscribe(_applicationActivatedEventToken);
            _eventAggregator.GetEvent<MainPageRefreshEvent>().Unsubscribe(_mainPageRefreshEventToken);
            _eventAggregator.GetEvent<RegionContentRefreshedEvent>().Unsubscribe(_regionHasBeenNavigatedEventToken);

            _userInfoService.OnLoginStatusChanged -= DiviLoginStatusChanged;

            _queryTooltipCancellationTokenSource?.Cancel();
            _queryTooltipCancellationTokenSource?.Dispose();
            _queryTooltipCancellationTokenSource = null;
        }

        /// <summary>
        /// An IsActive change prepares the page, notifies IActiveAware listeners, and tracks a tab
        /// visit only on activation, not on deactivation.
        /// </summary>
        public override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(IsActive))
            {
                PreparePage();
                IsActiveChanged?.Invoke(this, EventArgs.Empty);

                if (IsActive)
                {
                    TrackTabAppearing("Home");
                }
            }
        }

        /// <summary>
        /// Images are reloaded only when the tab becomes active.
        /// </summary>
        protected override void PreparePage()
        {
            base.PreparePage();
            if (IsActive)
            {
                _eventAggregator.GetEvent<CustomImageReloadEvent>().Publish();
            }
        }

        /// <summary>
        /// Only checks the permission and never requests it. Returns null when it is not granted or
        /// when the location result is invalid; the caller treats null as "no location".
        /// </summary>
        private async Task<LocationModel> GetCurrentLocationAsync()
        {
            var permissionStatus = await _permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
            if (permissionStatus == PermissionStatus.Granted)
            {
                var locationResult = await _locationService.GetCurrentLocationAsync();
                if (locationResult.IsValid)
                {
                    return locationResult.Location;
                }
            }

            return null;
        }

        /// <summary>
        /// Reloads only the toll-products region with a null flag, so the backend metric starts.
        /// This runs outside the queued chain.
        /// </summary>
        private void DiviLoginStatusChanged(object sender, EventArgs e)
        {
            NavigateToTollProducts();
        }

        /// <summary>
        /// Rebuilds both queues from scratch, so a forced refresh that starts mid-chain drops any
        /// pending steps instead of appending to them. Enqueue order sets the display order:
        /// Products, Routes, then News in both passes. A key missing from _regions simply leaves that
        /// region out of the chain.
        /// </summary>
        private void InitializeHomeBlocks()
        {
            _firstNavigationActions.Clear();
            _secondNavigationActions.Clear();

            if (_regions.TryGetValue("Products", out Action<bool> actionProducts))
            {
                _firstNavigationActions.Enqueue(() => actionProducts(true));
                _secondNavigationActions.Enqueue(() => actionProducts(false));
            }

            if (_regions.TryGetValue("Routes", out Action<bool> actionRoutes))
            {
                _firstNavigationActions.Enqueue(() => actionRoutes(true));
                _secondNavigationActions.Enqueue(() => actionRoutes(false));
            }

            if (_regions.TryGetValue(RegionNames.FenrevoNews, out Action<bool> actionNews))
            {
                _firstNavigationActions.Enqueue(() => actionNews(true));
                _secondNavigationActions.Enqueue(() => actionNews(false));
            }
        }

        /// <summary>
        /// Called on every appearing and undone in OnDisappearing. If the two calls fall out of
        /// balance, the login handler would be attached twice and run twice.
        /// </summary>
        private void InitSubscriptions()
        {
            _userInfoService.OnLoginStatusChanged += DiviLoginStatusChanged;

            _showProductBottomSheetContentEventToken = _eventAggregator.GetEvent<ShowProductPageContentEvent>().Subscribe(arguments =>
            {
                // Null arguments hide the sheet and clear the selected model.
                ShowProductDetails(arguments?.Model, show: arguments != null && arguments.Show);
            });

            _applicationActivatedEventToken = _eventAggregator.GetEvent<ApplicationActivatedEvent>().Subscribe(async _ =>
            {
                // InitializeRegionsAsync logs its own exceptions, so none escape this async
                // handler.
                await InitializeRegionsAsync();
            });

            _mainPageRefreshEventToken = _eventAggregator.GetEvent<MainPageRefreshEvent>().Subscribe(async transition =>
            {
                await InitializeRegionsAsync();
            });

            _regionHasBeenNavigatedEventToken = _eventAggregator.GetEvent<RegionContentRefreshedEvent>().Subscribe(transition =>
            {
                // Each region refresh advances the chain by exactly one step.
                NavigateToNextRegions();
            });
        }

        /// <summary>
        /// The destinations block, like the emergency messages, is navigated outside the queued
        /// chain: it raises no RegionContentRefreshedEvent.
        /// </summary>
        private void NavigateToDestinations()
        {
            _regionManager.RequestNavigate(RegionNames.Destination,
                 PageNames.DestinationView, RegionNavigationCallback);
        }

        private void NavigateToEmergencyMessages()
        {
            _regionManager.RequestNavigate("TrafficMessages",
                 TrafficNames.EmergencyMessagePageView, RegionNavigationCallback);
        }

        /// <summary>
        /// Advances the home-block chain by one step per call. Each RegionContentRefreshedEvent
        /// calls this once, so every region navigation triggers the next one. The first queue,
        /// which holds the cached/static passes, is always drained before the second queue, which
        /// holds the latest-data passes. With the three regions registered, a full refresh runs six
        /// steps: Products(true), Routes(true), News(true), Products(false), Routes(false), News(false).
        /// </summary>
        private void NavigateToNextRegions(bool mainPageRefresh = true)
        {
            try
            {
                var processed = false;

                // TryDequeue alone decides whether a step is taken; the IsEmpty check just skips
                // the attempt early.
                if (!_firstNavigationActions.IsEmpty && _firstNavigationActions.TryDequeue(out Action navigationMethod))
                {
                    navigationMethod?.Invoke();
                    processed = true;
                }
                else if (!_secondNavigationActions.IsEmpty && _secondNavigationActions.TryDequeue(out Action secondNavigationMethod))
                {
                    secondNavigationMethod?.Invoke();
                    processed = true;
                }

                // Example: the sixth step empties both queues with processed true, so
                // HomeBlocksRefreshed fires. The event that follows the sixth navigation finds
                // nothing to dequeue, so the refresh-all metric started in RefreshAllHomeBlocks
                // stops. Every shown caller leaves mainPageRefresh at true.
                if (NavigationFinished && mainPageRefresh)
                {
                    if (processed)
                    {
                        _applicationStateManager.Fire(ApplicationStateTrigger.HomeBlocksRefreshed);
                    }
                    else
                    {
                        _performanceManager.Stop(PerformanceMetric.MainPageRefreshAllHomeBlocksLoading_DD);
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// A null flag, as from RefreshUpdatedHomeBlocks, selects the backend metric.
        /// RoutesRefreshed fires as soon as navigation is requested, not when the content has
        /// loaded.
        /// </summary>
        private void NavigateToRoutes(bool? navigateWithoutLoadingLatestData = null)
        {
            StartPerformanceMonitor(
                PerformanceMetric.RegionRoutesLoadingFromCache_OD,
                PerformanceMetric.RegionRoutesLoadingFromBackend_DD, navigateWithoutLoadingLatestData);

            _regionManager.RequestNavigate("RouteInformation",
                PageNames.RouteInformationView, RegionNavigationCallback,
                PrepareNavigationParameters(navigateWithoutLoadingLatestData: navigateWithoutLoadingLatestData));

            _applicationStateManager.Fire(ApplicationStateTrigger.RoutesRefreshed);
        }

        /// <summary>
        /// The news carousel of the "FenrevoNews" home block.
        /// </summary>
        private void NavigateToNews(bool? navigateWithoutLoadingLatestData = null)
        {
            // Unlike routes and toll products, this fires no application state trigger.
            StartPerformanceMonitor(
                PerformanceMetric.RegionFenrevoNewsLoadingFromCache_OD,
                PerformanceMetric.RegionFenrevoNewsLoadingFromBackend_DD, navigateWithoutLoadingLatestData);

            _regionManager.RequestNavigate(RegionNames.FenrevoNews,
                PageNames.NewsCarouselView, RegionNavigationCallback,
                PrepareNavigationParameters(navigateWithoutLoadingLatestData: navigateWithoutLoadingLatestData));
        }

        /// <summary>
        /// The static-data metric uses a plain Start, while the backend metric uses the
        /// time-per-objects handler. TollProductsRefreshed fires right after the request.
        /// </summary>
        private void NavigateToTollProducts(bool? navigateWithoutLoadingLatestData = null)
        {
            StartPerformanceMonitor(
                PerformanceMetric.RegionTollProductsLoadingStaticData_FX,
                PerformanceMetric.RegionTollProductsLoadingFromBackend_DD,
                navigateWithoutLoadingLatestData,
                isTimePerObjectsResultHandlerForFirstMetric: false);

            _regionManager.RequestNavigate("SoldProducts",
                 PageNames.SoldProductsView, RegionNavigationCallback,
                 PrepareNavigationParameters(navigateWithoutLoadingLatestData: navigateWithoutLoadingLatestData));

            _applicationStateManager.Fire(ApplicationStateTrigger.TollProductsRefreshed);
        }

        /// <summary>
        /// Every shown caller keeps DataInitialized at true; NavigateWithoutLoadingLatestData may
        /// be true, false or null.
        /// </summary>
        private INavigationParameters PrepareNavigationParameters(bool dataInitialized = true, bool? navigateWithoutLoadingLatestData = null)
        {
            var parameters = new NavigationParameters();
            parameters.Add("DataInitialized", dataInitialized);
            parameters.Add("NavigateWithoutLoadingLatestData", navigateWithoutLoadingLatestData);

            return parameters;
        }

        /// <summary>
        /// Starts the refresh-all metric, which NavigateToNextRegions stops once a call finds both
        /// queues empty. Emergency messages and destinations go first, outside the chain; then the
        /// queues are rebuilt and the first step runs.
        /// </summary>
        private void RefreshAllHomeBlocks()
        {
            _performanceManager.Start(PerformanceMetric.MainPageRefreshAllHomeBlocksLoading_DD);

            NavigateToEmergencyMessages();
            NavigateToDestinations();
            InitializeHomeBlocks();
            NavigateToNextRegions();
        }

        private void RefreshUpdatedHomeBlocks()
        {
            // Routes always reload with a null flag, which means latest data.
            NavigateToRoutes();

            // Toll products reload only when their own state machine asks for it. News is not
            // reloaded on this path, and the queues are left untouched.
            if (_applicationStateManager.GetState(StateMachineNames.TollProducts)
                   == ApplicationMachineState.RefreshRequired)
            {
                NavigateToTollProducts();
            }

            NavigateToEmergencyMessages();
            NavigateToDestinations();
        }

        private void ShowProductDetails(ProductModel model, bool show)
        {
            SelectedProductDetails = model;
            // The base bottom-sheet flag and this view model's sheet flag always get the same
            // value.
            IsBottomSheetVisible = show;
            ShowProductDetailsBottomSheet = show;
        }

        /// <summary>
        /// Only an explicit true selects the first metric. Both false and null fall through to the
        /// second metric. Each flag chooses between the time-per-objects handler and a plain Start
        /// for bridator metric.
        /// </summary>
        private void StartPerformanceMonitor(PerformanceMetric firstMetric, PerformanceMetric secondMetric, bool? navigateWithoutLoadingLatestData,
            bool isTimePerObjectsResultHandlerForFirstMetric = true, bool isTimePerObjectsResultHandlerForSecondMetric = true)
        {
            // Comparing a bool? with true treats null like false.
            if (navigateWithoutLoadingLatestData == true)
            {
                if (isTimePerObjectsResultHandlerForFirstMetric)
                {
                    _performanceManager.StartMetricWithTimePerObjectsResultHandler(firstMetric);
                }
                else
                {
                    _performanceManager.Start(firstMetric);
                }
            }
            else
            {
                if (isTimePerObjectsResultHandlerForSecondMetric)
                {
                    _performanceManager.StartMetricWithTimePerObjectsResultHandler(secondMetric);
                }
                else
                {
                    _performanceManager.Start(secondMetric);
                }
            }
        }

        /// <summary>
        /// Does nothing if the tooltip is already showing or the setting is off. Any earlier
        /// pending delay is cancelled, so only the latest request can show the tooltip.
        /// </summary>
        private void InitializeQueryTooltip()
        {
            if (IsQueryTooltipVisible)
            {
                return;
            }

            if (!_settings.Global().ShowTrafficQueryTooltip)
            {
                return;
            }

            _queryTooltipCancellationTokenSource?.Cancel();
            _queryTooltipCancellationTokenSource?.Dispose();
            _queryTooltipCancellationTokenSource = new CancellationTokenSource();

            // The token is also passed to Task.Run, so a cancellation before the task starts means
            // the delay never begins.
            Task.Run(async () =>
            {
                try
                {
                    // A 3000 ms wait; a cancellation during it jumps to the
                    // OperationCanceledException handler, which leaves the setting unchanged.
                    await Task.Delay(3000, _queryTooltipCancellationTokenSource.Token);
                    _queryTooltipCancellationTokenSource.Token.ThrowIfCancellationRequested();

                    // The visibility flag is bound to the UI, so it is changed on the main thread.
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        IsQueryTooltipVisible = true;
                    });

                    // Cleared right after the show is posted, so the tooltip appears only until
                    // one show has completed.
                    _settings.Global().ShowTrafficQueryTooltip = false;
                }
                catch (OperationCanceledException)
                {
                    _log.Debug("Show tooltip task cancelled");
                }
                catch (Exception ex)
                {
                    _log.Error(ex.Message, ex);
                }
            }, _queryTooltipCancellationTokenSource.Token);
        }

        /// <summary>
        /// Starts a new car route query. With a known location, the query opens directly in address
        /// selection with the destination point preset; without one, only the details page opens.
        /// </summary>
        private async Task OnAdHocRequestCommandExecutedAsync()
        {
            var routeModel = RouteModel.Create(null);
            routeModel.TravelType = TravelType.Car;

            var parameters = new NavigationParameters();
            parameters.Add("SavedRouteDetailsMode", false);
            parameters.Add("RouteModel", routeModel);
            parameters.Add("ShowLastAddresses", true);
            parameters.Add("Title", _localizationResourceManager.GetValue(TranslationKeys.TrafficQuery));

            var currentLocation = await GetCurrentLocationAsync();
            if (currentLocation != null)
            {
                parameters.Add("CurrentLocation", currentLocation);
                parameters.Add("RoutePoint", RoutePoint.Destination);
            }

            // Example: with location permission granted and a valid fix, the path is
            // "RouteInformationDetails/AddressSelectionPage"; otherwise it is
            // "RouteInformationDetails".
            var navigationPath = currentLocation == null ? "RouteInformationDetails" : "RouteInformationDetails/AddressSelectionPage";
            await NavigationService.NavigateAsync(navigationPath, parameters);

            // The tooltip is hidden only after the navigation call returns.
            IsQueryTooltipVisible = false;
        }

        private async void OpenSettingsCommandExecuted()
        {
            await NavigationService.NavigateAsync("CustomerAccountSettings");
        }

        /// <summary>
        /// Opens the file only for a non-null response with ErrorCode 0. The URL joins the service
        /// URL, with trailing slashes trimmed, to response.Url with one '/'. For example, base
        /// "svc//" and Url "t/1" give "svc/t/1".
        /// </summary>
        private async void ProductDetailsViewDownloadWalletFileCommandExecuted(string ticketId)
        {
            try
            {
                var response = await _diviManager.GetWalletTicketDownloadAsync(ticketId);
                if (response is { ErrorCode: 0 })
                {
                    await _browserProxy.OpenAsync($"{_settings.Global().DiViServiceUrl.TrimEnd('/')}/{response.Url}");
                }
            }
            catch (WebException)
            {
                _log.Error("It's not possible to download a wallet ticket due to the network failer");
            }
            catch (DiViLoginException)
            {
                _log.Error("It's not possible to download a wallet ticket due to expired session");
            }
        }
    }
}
