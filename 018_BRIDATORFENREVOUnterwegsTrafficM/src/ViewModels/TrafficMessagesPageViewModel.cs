/*
 * Drives the traffic messages tab: it builds five menu entries, each tied to a region view name,
 * and navigates the "TrafficRegion" region to the selected one, passing the initialization state,
 * a force-refresh flag and, once a kilometre filter has been confirmed, a QueryBuilder. While the
 * page is shown it listens to four aggregator events: child views publish kilometre bounds to
 * build the filter and ask for the bottom sheet, and the app-initialized and app-activated events
 * trigger reloads. The filter state is shared by InitFilter, ExecuteSearch and ResetFilter. It
 * consists of FilterItems (lower bound at index 0, upper at 1), the stored default bounds and
 * _queryBuilder. OnDisappearing releases the subscription tokens that OnAppearing stores, so the
 * two must run as a pair.
 */
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Performance;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.TrafficModule.Events;
using Prism;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions;
using Prism.Services;
using Syncfusion.DataSource.Extensions;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.ViewModels
{
    /// <summary>
    /// Tab page view model; through IActiveAware the tab host sets IsActive, which
    /// OnPropertyChanged turns into PreparePage, the IsActiveChanged event and tab tracking.
    /// </summary>
    [Description("Traffic messages page")]
    public class TrafficMessagesPageViewModel : ViewModelBase, IActiveAware
    {
        #region Private Variables

        private readonly IBootstrapper _bootstrapper;
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly IPerformanceManager _performanceManager;
        /// <summary>
        /// One guard instance wraps three reloads: the one after the app-initialized event, the one
        /// after ExecuteSearch and the one when InitFilter drops a confirmed filter.
        /// </summary>
        private readonly SingleExecutionGuard _singleExecutionGuard;
        private readonly ITrafficManager _trafficManager;
        private readonly IVInfoManager _vInfoManager;
        /// <summary>
        /// Tokens from the four subscriptions made in OnAppearing; OnDisappearing uses them to
        /// unsubscribe.
        /// </summary>
        private SubscriptionToken _applicationActivatedEventToken;
        private SubscriptionToken _bootstrapperInitializedEventToken;
        private SubscriptionToken _createFilterEventToken;
        /// <summary>
        /// Bounds from the first publication that arrived while FilterItems was empty; ResetFilter
        /// restores them and ExecuteSearch compares against them.
        /// </summary>
        private string _defaultFilterKmFrom;
        private string _defaultFilterKmTo;
        /// <summary>
        /// Null until ExecuteSearch builds one; PrepareNavigationParameters passes it on only when
        /// non-null, and InitFilter sets it back to null when the bounds disappear.
        /// </summary>
        private QueryBuilder<ConstructionSiteModel> _queryBuilder;
        private SubscriptionToken _showBottomSheetFilterEventToken;
        /// <summary>
        /// Set once the app-initialized event has led to a reload, so later publications of that
        /// event do not reload again; this class never resets it.
        /// </summary>
        private bool _wasInitializationEventTriggered;
        private DelegateCommand _backCommand;
        private ICommand _cancelFilterCommand;
        private ICommand _confirmFilterCommand;
        private DelegateCommand<MenuNavigationModel> _filterCommand;
        private ObservableCollection<FilterItemModel> _filterItems;
        private bool _isActive;
        private bool _isRefreshing;
        private bool _isResetButtonVisible;
        private ObservableCollection<MenuNavigationModel> _menuNavigationItems;
        private ICommand _openFilterCommand;
        private ICommand _resetFilterCommand;
        private DelegateCommand _showDetails;
        private bool _showFilterBottomSheet;

        #endregion Private Variables

        #region Constructors

        /// <summary>
        /// Commands are created once here; RefreshCommand, IsBottomSheetVisible,
        /// IsFilterButtonVisible, IsFilterSet and _selectedRegionViewName are inherited from
        /// ViewModelBase.
        /// </summary>
        public TrafficMessagesPageViewModel(
            ILoggerProxy log,
           IMatomoAnalyticsDecorator matomoAnalytics,
           INavigationServiceProxy navigationService,
           IEventAggregator eventAggregator,
           ISettings settings,
           IRegionManager regionManager,
           LocalizationResourceManager localizationResourceManager,
           IAccessibilityService accessibilityService,
           IThemeService themeService,
           IBootstrapper bootstrapper,
           ITrafficManager trafficManager,
           IBrowserProxy browserProxy,
           IVInfoManager vInfoManager,
           IPerformanceManager performanceManager,
           IPageDialogService pageDialogService)
            : base(log,navigationService,matomoAnalytics, eventAggregator, themeService, regionManager,accessibilityService,
                  settings,browserProxy,pageDialogService)
        {
            _localizationResourceManager = localizationResourceManager;
            _bootstrapper = bootstrapper;
            _singleExecutionGuard = new SingleExecutionGuard();
            _trafficManager = trafficManager;
            _performanceManager = performanceManager;
            _vInfoManager = vInfoManager;
            // Stays hidden until InitFilter receives two non-empty kilometre bounds.
            IsFilterButtonVisible = false;

            FilterCommand = new DelegateCommand<MenuNavigationModel>(ActivateAndFilterRegion);
            OpenFilterCommand = new DelegateCommand(OpenFilter);
            ConfirmFilterCommand = new DelegateCommand(ExecuteSearch);
            // Cancel only closes the sheet without rebuilding _queryBuilder, so the region keeps
            // the last confirmed filter.
            CancelFilterCommand = new DelegateCommand(() => { IsBottomSheetVisible = false; });
            ResetFilterCommand = new DelegateCommand(ResetFilter);
            // Pull-to-refresh reloads the current region with ForceRefresh set to true.
            RefreshCommand = new DelegateCommand(() => NavigateInsideRegion(true));
        }

        #endregion Constructors

        #region Public Events

        /// <summary>
        /// Raised from OnPropertyChanged each time IsActive really changes, after PreparePage has
        /// run.
        /// </summary>
        public event EventHandler IsActiveChanged;

        #endregion Public Events

        #region Public Properties

        public DelegateCommand BackCommand
        {
            get => _backCommand;
            set
            {
                if (Equals(_backCommand, value))
                    return;
                _backCommand = value;
                OnPropertyChanged(nameof(BackCommand));
            }
        }

        public ICommand CancelFilterCommand
        {
            get => _cancelFilterCommand;
            set
            {
                if (Equals(_cancelFilterCommand, value))
                    return;
                _cancelFilterCommand = value;
                OnPropertyChanged(nameof(CancelFilterCommand));
            }
        }

        public ICommand ConfirmFilterCommand
        {
            get => _confirmFilterCommand;
            set
            {
                if (Equals(_confirmFilterCommand, value))
                    return;
                _confirmFilterCommand = value;
                OnPropertyChanged(nameof(ConfirmFilterCommand));
            }
        }

        public DelegateCommand<MenuNavigationModel> FilterCommand
        {
            get => _filterCommand;
            set
            {
                if (Equals(FilterCommand, value))
                    return;
                _filterCommand = value;
                OnPropertyChanged(nameof(FilterCommand));
            }
        }

        public ObservableCollection<FilterItemModel> FilterItems
        {
            get => _filterItems;
            set
            {
                // Assigning a new collection raises the change; ResetFilter changes the existing
                // items in place instead.
                if (Equals(FilterItems, value))
                    return;
                _filterItems = value;
                OnPropertyChanged(nameof(FilterItems));
            }
        }

        /// <summary>
        /// Set by the tab host through IActiveAware; the work triggered by a change happens in
        /// OnPropertyChanged.
        /// </summary>
        public bool IsActive
        {
            get => _isActive;
            set
            {
                if (_isActive == value) return;
                _isActive = value;
                OnPropertyChanged(nameof(IsActive));
            }
        }

        /// <summary>
        /// Set true and back to false around each region navigation in NavigateInsideRegion.
        /// </summary>
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                if (_isRefreshing == value) return;
                _isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        public bool IsResetButtonVisible
        {
            get => _isResetButtonVisible;
            set
            {
                if (_isResetButtonVisible == value) return;
                _isResetButtonVisible = value;
                OnPropertyChanged(nameof(IsResetButtonVisible));
            }
        }

        public ObservableCollection<MenuNavigationModel> MenuNavigationItems
        {
            get => _menuNavigationItems;
            set
            {
                if (Equals(MenuNavigationItems, value))
                    return;
                _menuNavigationItems = value;
                OnPropertyChanged(nameof(MenuNavigationItems));
            }
        }

        public ICommand OpenFilterCommand
        {
            get => _openFilterCommand;
            set
            {
                if (Equals(_openFilterCommand, value))
                    return;
                _openFilterCommand = value;
                OnPropertyChanged(nameof(OpenFilterCommand));
            }
        }

        public override bool PageIsTab => true;

        public ICommand ResetFilterCommand
        {
            get => _resetFilterCommand;
            set
            {
                if (Equals(_resetFilterCommand, value))
                    return;
                _resetFilterCommand = value;
                OnPropertyChanged(nameof(ResetFilterCommand));
            }
        }

        public DelegateCommand ShowDetails
        {
            get => _showDetails;
            set
            {
                if (Equals(_showDetails, value))
                    return;
                _showDetails = value;
                OnPropertyChanged(nameof(ShowDetails));
            }
        }

        public bool ShowFilterBottomSheet
        {
            get => _showFilterBottomSheet;
            set
            {
                if (_showFilterBottomSheet == value) return;
                _showFilterBottomSheet = value;
                OnPropertyChanged(nameof(ShowFilterBottomSheet));
            }
        }

        /// <summary>
        /// Determines if initial webcams download request was send
        /// </summary>
        public bool WebCamsInitialized => _bootstrapper.AppInitState.WebCamsInitialized;

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Starts the load timer, subscribes to the events, rebuilds the menu and picks a region;
        /// the timer is stopped only on the first-visit path, after the background lookup.
        /// </summary>
        public override void OnAppearing()
        {
            try
            {
                _performanceManager.Start(PerformanceMetric.TrafficMessagesStartPageLoading_FX);
                base.OnAppearing();
                // The child region publishes bridator kilometre bounds. An empty bound hides the
                // filter, see InitFilter.
                _createFilterEventToken = _eventAggregator.GetEvent<CreateTrafficMessagesFilterContentEvent>().Subscribe(arguments => { InitFilter(arguments.KmFrom, arguments.KmTo); });
                // OpenFilter publishes this same event with true, so this page also receives its
                // own publication and sets the sheet visible again.
                _showBottomSheetFilterEventToken = _eventAggregator.GetEvent<ShowTrafficMessagesFilterContentEvent>().Subscribe(arguments => { ShowFilter(arguments.Show); });

                // Reloads once, when the bootstrapper reports webcams initialized; the flag stops
                // repeated events from reloading a second time.
                _bootstrapperInitializedEventToken = _eventAggregator.GetEvent<ApplicationInitializedEvent>().Subscribe((_) =>
                {
                    try
                    {
                        if (_bootstrapper.AppInitState.WebCamsInitialized && !_wasInitializationEventTriggered)
                        {
                            _wasInitializationEventTriggered = true;
                            _singleExecutionGuard.RunAction(() =>
                            {
                                NavigateInsideRegion(false);
                            });
                        }
                    }
                    catch (Exception e)
                    {
                        _log.Error(e.Message, e);
                    }
                });

                // Resuming the app forces a refresh of whatever region is currently selected.
                _applicationActivatedEventToken = _eventAggregator.GetEvent<ApplicationActivatedEvent>().Subscribe((_) =>
                {
                    NavigateInsideRegion(true);
                });

                // Rebuilt with localized names on every appearance; each RegionName must match one
                // of the view names accepted in OnNavigatedTo and UpdateRegion.
                MenuNavigationItems = new ObservableCollection<MenuNavigationModel>
                {
                    new MenuNavigationModel { Name = _localizationResourceManager.GetValue(TranslationKeys.ImportantPageTitle), IconSource = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Notification.svg", RegionName = "InformationMessagesPageView" },
                    new MenuNavigationModel { Name = _localizationResourceManager.GetValue(TranslationKeys.CloseBy), IconSource = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.NearMe.svg", RegionName = "TrafficCloseByView" },
                    new MenuNavigationModel { Name = _localizationResourceManager.GetValue(TranslationKeys.TrafficNotifications), IconSource = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Stau.svg", RegionName = "TrafficNavigationView" },
                    new MenuNavigationModel { Name = _localizationResourceManager.GetValue(TranslationKeys.ConstructionSites), IconSource = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Baustelle.svg", RegionName = "ConstrictionSitesNavigationView" },
                    new MenuNavigationModel { Name = _localizationResourceManager.GetValue(TranslationKeys.WaitingTime), IconSource = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.autobahn-grenze-grau.svg", RegionName = "WaitingTimeView" }
                };

                // First visit with no tab chosen yet: the start tab depends on whether any vInfo
                // or priority traffic message exists.
                if (string.IsNullOrWhiteSpace(_selectedRegionViewName))
                {
                    // Both lookups are awaited off the UI thread; updating the menu and navigating
                    // are then posted back to the main thread.
                    Task.Run(async () =>
                    {
                        var vInfos = await _vInfoManager.GetVInfoAsync();
                        var prioTraffics = await _trafficManager.GetPriorityTrafficMessagesAsync();

                        // Example: vInfos null or empty but one priority message selects the
                        // information tab; both lists null or empty selects the traffic
                        // notifications tab.
                        if ((vInfos?.Any() ?? false) ||
                        (prioTraffics != null && prioTraffics.Any()))
                        {
                            _selectedRegionViewName = "InformationMessagesPageView";
                        }
                        else
                        {
                            _selectedRegionViewName = "TrafficNavigationView";
                        }

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            MenuNavigationItems?.ForEach(item => item.IsActive = item.RegionName == _selectedRegionViewName);
                            NavigateInsideRegion(false);
                        });

                        _performanceManager.Stop(PerformanceMetric.TrafficMessagesStartPageLoading_FX);
                    });
                }
                else
                {
                    // Returning visit: keep the previously selected tab, mark it active and reload
                    // it without forcing.
                    MenuNavigationItems?.ForEach(item => item.IsActive = item.RegionName == _selectedRegionViewName);
                    NavigateInsideRegion(false);
                }
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Releases the four subscriptions from OnAppearing so a hidden page no longer reacts to
        /// filter or app events.
        /// </summary>
        public override void OnDisappearing()
        {
            base.OnDisappearing();
            _eventAggregator.GetEvent<ApplicationInitializedEvent>().Unsubscribe(_bootstrapperInitializedEventToken);
            _eventAggregator.GetEvent<ShowTrafficMessagesFilterContentEvent>().Unsubscribe(_showBottomSheetFilterEventToken);
            _eventAggregator.GetEvent<CreateTrafficMessagesFilterContentEvent>().Unsubscribe(_createFilterEventToken);
            _eventAggregator.GetEvent<ApplicationActivatedEvent>().Unsubscribe(_applicationActivatedEventToken);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);
                IsFilterButtonVisible = false;
                // A missing parameter leaves trafficPageName null; that still counts as a change
                // whenever a region is already selected, so the current region is reloaded.
                parameters.TryGetValue("TrafficPageNavigationParameter", out string trafficPageName);
                var regionChanged = !string.Equals(_selectedRegionViewName, trafficPageName);
                // Only the five known view names replace the selection. Any other value keeps the
                // current tab, but regionChanged is still true for it, so that tab is reloaded.
                if ((trafficPageName == "TrafficCloseByView" || trafficPageName == "TrafficNavigationView" || trafficPageName == "WaitingTimeView" || trafficPageName == "ConstrictionSitesNavigationView" || trafficPageName == "InformationMessagesPageView"))
                {
                    _selectedRegionViewName = trafficPageName;
                }
                MenuNavigationItems?.ForEach(item => item.IsActive = item.RegionName == _selectedRegionViewName);
                if (regionChanged)
                {
                    NavigateInsideRegion(false);
                }
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Every property setter ends here; only IsActive triggers PreparePage and IsActiveChanged,
        /// plus tab tracking when the page becomes active.
        /// </summary>
        public override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == "IsActive")
            {
                PreparePage();
                IsActiveChanged?.Invoke(this, EventArgs.Empty);

                if (IsActive)
                {
                    TrackTabAppearing("TrafficMessages");
                }
            }
        }

        /// <summary>
        /// Shows the filter sheet and tells the child views to show their filter content.
        /// </summary>
        public void OpenFilter()
        {
            try
            {
                ShowFilterBottomSheet = true;
                IsBottomSheetVisible = true;
                _eventAggregator.GetEvent<ShowTrafficMessagesFilterContentEvent>()
                            .Publish(new ShowTrafficMessagesFilterEventParams(true));
            }
            catch (Exception e)
            {
                _log.Error(e.Message, null);
            }
        }

        /// <summary>
        /// Restores both bounds to the defaults stored by InitFilter and clears the filter flags.
        /// It neither rebuilds _queryBuilder nor reloads, so the region keeps the last confirmed
        /// filter until ExecuteSearch runs.
        /// </summary>
        public void ResetFilter()
        {
            try
            {
                // Nothing to reset before any bounds have been published.
                if (string.IsNullOrEmpty(_defaultFilterKmFrom) || string.IsNullOrEmpty(_defaultFilterKmTo))
                {
                    return;
                }

                // Works only on exactly the two items InitFilter builds; any other count is left
                // untouched.
                if (FilterItems?.Count != 2)
                {
                    return;
                }

                var filterItemKmFrom = FilterItems[0];
                var filterItemKmTo = FilterItems[1];

                filterItemKmFrom.ItemValue = _defaultFilterKmFrom;
                filterItemKmTo.ItemValue = _defaultFilterKmTo;

                filterItemKmFrom.FilterOptionButton.Text = filterItemKmFrom.ItemLabel;
                filterItemKmTo.FilterOptionButton.Text = filterItemKmTo.ItemLabel;

                IsFilterSet = false;
                IsResetButtonVisible = false;
            }
            catch (Exception e)
            {
                _log.Error(e.Message, null);
            }
        }

        /// <summary>
        /// Called from the show-filter event, so child views can open or close the bottom sheet.
        /// </summary>
        public void ShowFilter(bool show)
        {
            IsBottomSheetVisible = show;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// A null parameter from the menu binding is ignored.
        /// </summary>
        private void ActivateAndFilterRegion(MenuNavigationModel selectedTrafficNavElement)
        {
            if (selectedTrafficNavElement != null)
            {
                ActiveElementAndShowRegion(selectedTrafficNavElement);
            }
        }

        private void ActiveElementAndShowRegion(MenuNavigationModel selectedTrafficNavElement)
        {
            // The filter button is hidden when the tab changes. It is shown again only when the
            // new region publishes bridator bounds.
            IsFilterButtonVisible = false;
            // Leaves exactly one menu item active: every item is cleared, then the tapped one is
            // set.
            foreach (var navItem in MenuNavigationItems)
                navItem.IsActive = false;
            selectedTrafficNavElement.IsActive = true;
            UpdateRegion(selectedTrafficNavElement);
        }

        /// <summary>
        /// Builds a new QueryBuilder from the two typed bounds, decides IsFilterSet and reloads the
        /// current region with the builder in its parameters. If FilterItems is null or has fewer
        /// than two items, the indexing throws and the error is only logged.
        /// </summary>
        private void ExecuteSearch()
        {
            try
            {
                IsBottomSheetVisible = false;

                _queryBuilder = new QueryBuilder<ConstructionSiteModel>();

                // Example: "12.5" parses to 12.5; an empty or non-numeric value gives false and 0.
                var hasFilterMinValue = double.TryParse(FilterItems[0].ItemValue, out double filterMinValue);
                var hasFilterMaxValue = double.TryParse(FilterItems[1].ItemValue, out double filterMaxValue);
                // If a bound does not parse, bridator condition is false for every site. Item 0 is
                // always the lower bound and item 1 the upper bound, as built in InitFilter.
                _queryBuilder.And(FilterItems[0].ItemLabel, model => hasFilterMinValue && model.KmFrom >= filterMinValue);
                _queryBuilder.And(FilterItems[1]?.ItemLabel,
                    model => hasFilterMaxValue && model.KmTo <= filterMaxValue);

                var defaultKmFrom = filterMinValue;
                var defaultKmTo = filterMaxValue;
                // A default that fails to parse becomes 0. Example: with defaults "0" and "100",
                // confirming 0 and 80 sets IsFilterSet, while confirming 0 and 100 clears it.
                double.TryParse(_defaultFilterKmFrom, out defaultKmFrom);
                double.TryParse(_defaultFilterKmTo, out defaultKmTo);
                // The filter only counts as set when both bounds parse and at least one differs
                // from bridator default.
                IsFilterSet = hasFilterMinValue && hasFilterMaxValue
                                                && (filterMinValue != defaultKmFrom || filterMaxValue != defaultKmTo);

                // Reloads the current region; PrepareNavigationParameters now adds the new
                // builder.
                _singleExecutionGuard.RunAction(() => { NavigateInsideRegion(false); });
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Handles bound publications from the child region. Non-empty bounds show the filter
        /// button and, the first time, build the two filter items and store the bounds as defaults.
        /// Empty bounds hide the button.
        /// </summary>
        private void InitFilter(string kmFrom, string kmTo)
        {
            try
            {
                IsFilterButtonVisible = !string.IsNullOrEmpty(kmFrom) && !string.IsNullOrEmpty(kmTo);
                if (IsFilterButtonVisible)
                {
                    // Existing items are kept, so a child that publishes its bounds again does not
                    // discard the user's values or the stored defaults.
                    if (FilterItems == null || !FilterItems.Any())
                    {
                        _defaultFilterKmFrom = kmFrom;
                        _defaultFilterKmTo = kmTo;

                        FilterItems = new ObservableCollection<FilterItemModel>
                        {
                            new FilterItemModel
                            {
                                ItemName = TranslationHelper.GetResource(TranslationKeys.KmFrom),
                                ItemValue = kmFrom,
                                Category = "DistanceRange",
                                IsSelected = true
                            },
                            new FilterItemModel
                            {
                                ItemName = TranslationHelper.GetResource(TranslationKeys.KmTo),
                                ItemValue = kmTo,
                                Category = "DistanceRange",
                                IsSelected = true
                            }
                        };

                        IsFilterSet = false;
                        IsResetButtonVisible = false;
                    }
                }
                else
                {
                    // Bounds are gone: a confirmed filter is dropped and the region reloaded
                    // unfiltered; items whose filter was never confirmed are left as they are.
                    if (FilterItems?.Any() ?? false)
                    {
                        if (_queryBuilder != null)
                        {
                            FilterItems = null;
                            _queryBuilder = null;
                            _singleExecutionGuard.RunAction(() =>
                            {
                                NavigateInsideRegion(false);
                            });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Reloads the stored region inside "TrafficRegion"; nothing navigates while no region is
        /// selected, for example before the first-visit lookup has finished.
        /// </summary>
        private void NavigateInsideRegion(bool forceRefresh = false)
        {
            IsRefreshing = true;

            if (_selectedRegionViewName != null)
            {
                NavigateInsideRegion("TrafficRegion", _selectedRegionViewName, PrepareNavigationParameters(forceRefresh));
            }

            IsRefreshing = false;
        }

        /// <summary>
        /// DataInitialized carries the webcam initialization flag and ForceRefresh the caller's
        /// choice; QueryBuilder is added only after a filter has been confirmed.
        /// </summary>
        private INavigationParameters PrepareNavigationParameters(bool forceRefresh = false)
        {
            var parameters = new NavigationParameters
            {
                { "DataInitialized", _bootstrapper.AppInitState.WebCamsInitialized },
                { "ForceRefresh", forceRefresh }
            };

            if (_queryBuilder != null)
            {
                parameters.Add("QueryBuilder", _queryBuilder);
            }
            return parameters;
        }

        /// <summary>
        /// A null model or an unknown region name is ignored.
        /// </summary>
        private void UpdateRegion(MenuNavigationModel trafficNavModel)
        {
            var navRegion = trafficNavModel?.RegionName;
            if (navRegion == "TrafficNavigationView" || navRegion == "TrafficCloseByView" || navRegion == "ConstrictionSitesNavigationView" || navRegion == "WaitingTimeView" || navRegion == "InformationMessagesPageView")
            {
                // Tab taps never force a refresh. The base NavigateInsideRegion stores the tab in
                // _selectedRegionViewName, so a refresh or resume reloads the tab that is shown.
                NavigateInsideRegion("TrafficRegion", trafficNavModel.RegionName, PrepareNavigationParameters(false));
            }
        }

        #endregion Private Methods
    }
}
