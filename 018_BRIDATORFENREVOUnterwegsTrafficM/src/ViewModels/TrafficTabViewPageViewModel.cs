/*
 * Hosts a tabbed traffic page whose five tabs each load a view into their own named region. When
 * the page appears, it subscribes to four aggregator events, picks a start tab in the background
 * from connectivity and from whether info or priority traffic messages exist, and starts a
 * repeating timer that reloads the current tab. Every reload goes through RefreshPages, which maps
 * the selected tab index to a region and passes a shared parameter set, including the kilometre
 * QueryBuilder once a search has run. InitFilter builds the two-item kilometre filter from an
 * event, ExecuteSearch turns it into the query, and ResetFilter restores the defaults.
 * OnDisappearing removes the subscriptions and disposes the timer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;

using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Performance;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.TrafficModule.Events;

using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions;
using Prism.Services;

using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.ViewModels
{
    [Description("Traffic page")]
    public class TrafficTabViewPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Tab names in display order, so a tab index and a position in this list are the same
        /// thing. SelectedTabIndex, OnNavigatedTo and ActivateAndFilterRegion convert names with
        /// IndexOf, and RefreshPages switches on the names, so adding or reordering a tab means
        /// changing this list, the UI tab order and the switch together.
        /// </summary>
        private static readonly IList<string> _tabs = new List<string> {
            "InformationMessagesPageView",
            "TrafficCloseByView",
            "TrafficNavigationView",
            "ConstrictionSitesNavigationView",
            "WaitingTimeView"
        };

        private readonly IBootstrapper _bootstrapper;
        private readonly IConnectivity _connectivity;
        private readonly IPerformanceManager _performanceManager;
        private readonly IVInfoManager _vInfoManager;
        private readonly ITrafficManager _trafficManager;
        /// <summary>
        /// Shared by the initialization handler, ExecuteSearch and InitFilter, so all of their
        /// refreshes pass through this one RunAction instance.
        /// </summary>
        private readonly SingleExecutionGuard _singleExecutionGuard;
        private SubscriptionToken _applicationActivatedEventToken;
        private SubscriptionToken _bootstrapperInitializedEventToken;
        private SubscriptionToken _createFilterEventToken;
        /// <summary>
        /// Kilometre bounds from the first InitFilter that built the filter items. ResetFilter
        /// restores them, and ExecuteSearch compares against them to decide whether a filter counts
        /// as set.
        /// </summary>
        private string _defaultFilterKmFrom;
        private string _defaultFilterKmTo;
        /// <summary>
        /// Null until ExecuteSearch runs, and set back to null when InitFilter receives empty
        /// bounds. While it is set, PrepareNavigationParameters adds it to every region navigation.
        /// </summary>
        private QueryBuilder<ConstructionSiteModel> _queryBuilder;
        private SubscriptionToken _showBottomSheetFilterEventToken;
        /// <summary>
        /// Never cleared in the shown code, so the ApplicationInitializedEvent handler refreshes at
        /// most once for the life of this instance.
        /// </summary>
        private bool _wasInitializationEventTriggered;
        private System.Timers.Timer _dataUpdateTimer;
        private DelegateCommand _backCommand;
        private ICommand _cancelFilterCommand;
        private ICommand _confirmFilterCommand;
        private DelegateCommand<MenuNavigationModel> _filterCommand;
        private ObservableCollection<FilterItemModel> _filterItems;
        private bool _isActive;
        private bool _isRefreshing;
        private bool _isResetButtonvisible;
        private ICommand _openFilterCommand;
        private ICommand _resetFilterCommand;
        private DelegateCommand _showDetails;
        private bool _showFilterBottomSheet;
        /// <summary>
        /// Starts at 1, which is "TrafficCloseByView" in _tabs. That is the tab RefreshPages uses
        /// if a refresh runs before the initial tab has been chosen.
        /// </summary>
        private int _selectedTabIndex = 1;


        public TrafficTabViewPageViewModel(ILoggerProxy log,
                                           INavigationServiceProxy navigationService,
                                           IMatomoAnalyticsDecorator matomoAnalytics,
                                           IEventAggregator eventAggregator,
                                           IThemeService themeService,
                                           IRegionManager regionManager,
                                           IAccessibilityService accessibilityService,
                                           ISettings settings,
                                           IBrowserProxy browserProxy,
                                           IBootstrapper bootstrapper,
                                           IPerformanceManager performanceManager,
                                           IVInfoManager vInfoManager,
                                           ITrafficManager trafficManager,
                                           IPageDialogService pageDialogService,
                                           IConnectivity connectivity) : base(log, navigationService, matomoAnalytics, eventAggregator, themeService,
                                                                              regionManager, accessibilityService, settings, browserProxy, pageDialogService)
        {
            // The base constructor receives the shared services, and this class keeps only the
            // traffic-specific ones.
            _bootstrapper = bootstrapper;
            _singleExecutionGuard = new SingleExecutionGuard();
            _trafficManager = trafficManager;
            _performanceManager = performanceManager;
            _vInfoManager = vInfoManager;
            _connectivity = connectivity;

            // The filter button stays hidden until a CreateTrafficMessagesFilterContentEvent
            // brings two non-empty bounds to InitFilter.
            IsFilterButtonVisible = false;

            FilterCommand = new DelegateCommand<MenuNavigationModel>(ActivateAndFilterRegion);
            OpenFilterCommand = new DelegateCommand(OpenFilter);

            ConfirmFilterCommand = new DelegateCommand(ExecuteSearch);
            // Cancel only hides the sheet. The edited filter values remain in FilterItems, and
            // _queryBuilder keeps the last confirmed search.
            CancelFilterCommand = new DelegateCommand(() => { IsBottomSheetVisible = false; });
            ResetFilterCommand = new DelegateCommand(ResetFilter);
        }

        public int SelectedTabIndex
        {
            get => _selectedTabIndex;
            set
            {
                // The early return means that setting the same index raises no change, so the
                // OnPropertyChanged override in this class does not navigate. For example, picking
                // the already selected tab through FilterCommand does nothing.
                if (_selectedTabIndex == value)
                    return;

                _selectedTabIndex = value;
                OnPropertyChanged();
            }
        }
        public DelegateCommand BackCommand
        {
            get => _backCommand;
            set
            {
                if (Equals(_backCommand, value))
                    return;

                _backCommand = value;

                OnPropertyChanged();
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

                OnPropertyChanged();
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

                OnPropertyChanged();
            }
        }
        public DelegateCommand<MenuNavigationModel> FilterCommand
        {
            get => _filterCommand;
            set
            {
                // The comparison goes through the getter, which returns the same field, so this
                // behaves like the other setters.
                if (Equals(FilterCommand, value))
                    return;

                _filterCommand = value;

                OnPropertyChanged();
            }
        }
        public ObservableCollection<FilterItemModel> FilterItems
        {
            get => _filterItems;
            set
            {
                if (Equals(FilterItems, value))
                {
                    return;
                }

                _filterItems = value;

                OnPropertyChanged();
            }
        }
        public bool IsActive
        {
            get => _isActive;
            set
            {
                if (_isActive == value)
                    return;

                _isActive = value;
                OnPropertyChanged();
            }
        }
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                if (_isRefreshing == value)
                    return;

                _isRefreshing = value;
                OnPropertyChanged();
            }
        }
        public bool IsResetButtonVisible
        {
            get => _isResetButtonvisible;
            set
            {
                if (_isResetButtonvisible == value)
                {
                    return;
                }

                _isResetButtonvisible = value;

                OnPropertyChanged();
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

                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Overridden to report this page as a tab page to the base class.
        /// </summary>
        public override bool PageIsTab => true;
        public ICommand ResetFilterCommand
        {
            get => _resetFilterCommand;
            set
            {
                if (Equals(_resetFilterCommand, value))
                    return;

                _resetFilterCommand = value;

                OnPropertyChanged();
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

                OnPropertyChanged();
            }
        }
        public bool ShowFilterBottomSheet
        {
            get => _showFilterBottomSheet;
            set
            {
                if (_showFilterBottomSheet == value)
                    return;

                _showFilterBottomSheet = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Read on each access from the bootstrapper's init state, the same flag that
        /// PrepareNavigationParameters sends as "DataInitialized".
        /// </summary>
        public bool WebCamsInitialized => _bootstrapper.AppInitState.WebCamsInitialized;

        public override void OnAppearing()
        {
            try
            {
                // The metric is stopped only inside the background task that chooses the initial
                // tab. The branch that already has a region name does not stop it in this method.
                _performanceManager.Start(PerformanceMetric.TrafficPageLoading);
                base.OnAppearing();

                // The subscriptions are created on every appearance and removed in OnDisappearing,
                // so the two methods must stay paired or handlers would pile up.
                _createFilterEventToken = _eventAggregator
                    .GetEvent<CreateTrafficMessagesFilterContentEvent>()
                    .Subscribe(arguments => InitFilter(arguments.KmFrom, arguments.KmTo));

                _showBottomSheetFilterEventToken = _eventAggregator.GetEvent<ShowTrafficMessagesFilterContentEvent>()
                                                                   .Subscribe(arguments => ShowFilter(arguments.Show));

                _bootstrapperInitializedEventToken = _eventAggregator.GetEvent<ApplicationInitializedEvent>()
                                                                       .Subscribe(_ =>
                                                                       {
                                                                           try
                                                                           {
                                                                               // Refreshes only once the webcam data is ready. The
                                                                               // flag is set before the guarded call, so later
                                                                               // ApplicationInitializedEvent publications are
                                                                               // ignored even if this refresh fails.
                                                                               if (_bootstrapper.AppInitState.WebCamsInitialized && !_wasInitializationEventTriggered)
                                                                               {
                                                                                   _wasInitializationEventTriggered = true;
                                                                                   _singleExecutionGuard.RunAction(() =>
                                                                                   {
                                                                                       RefreshPages();
                                                                                   });
                                                                               }
                                                                           }
                                                                           catch (Exception ex)
                                                                           {
                                                                               _log.Error(ex.Message, ex);
                                                                           }
                                                                       });

                // Reloads the current tab each time the app is activated again, with no once-only
                // flag.
                _applicationActivatedEventToken = _eventAggregator.GetEvent<ApplicationActivatedEvent>()
                            .Subscribe(_ => RefreshPages());
                // A region name set earlier by OnNavigatedTo or by a previous run of this task
                // skips the network lookup and just refreshes the current tab.
                if (string.IsNullOrWhiteSpace(_selectedRegionViewName))
                {

                    // Runs on a thread-pool thread. The SelectedTabIndex change below is therefore
                    // raised off the UI thread, and RefreshPages moves the navigation to the main
                    // thread.
                    Task.Run(async () =>
                    {
                        try
                        {
                            //Try initial content
                            var isOffline = _connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet;
                            // Both lists are fetched even when offline, because the offline check
                            // is applied only after the awaits. An exception from either call
                            // lands in the catch, which falls back to the close-by tab.
                            var vInfos = await _vInfoManager.GetVInfoAsync();
                            var trafficMessages = await _trafficManager.GetPriorityTrafficMessagesAsync();
                            if (!isOffline)
                            {
                                // Online with a non-empty VInfo list or at least one priority
                                // message selects the information tab. For example, a null VInfo
                                // list and one traffic message gives
                                // "InformationMessagesPageView", which is index 0. Online with
                                // both empty gives "TrafficCloseByView", which is index 1.
                                if ((vInfos?.Any() ?? false) || trafficMessages != null && trafficMessages.Any())
                                {
                                    _selectedRegionViewName = "InformationMessagesPageView";
                                }
                                else
                                {
                                    _selectedRegionViewName = "TrafficCloseByView";
                                }
                            }
                            else
                            {
                                _selectedRegionViewName = "TrafficCloseByView";
                            }
                        }
                        catch (Exception ex)
                        {
                            _log.Error(ex.Message, ex);
                            _selectedRegionViewName = "TrafficCloseByView";
                        }

                        // If the index changes, for example from 1 to 0, the property change
                        // already triggers a refresh, and the explicit call below refreshes again.
                        // If it stays at 1, only the explicit call navigates.
                        SelectedTabIndex = _tabs.IndexOf(_selectedRegionViewName);

                        _performanceManager.Stop(PerformanceMetric.TrafficPageLoading);

                        RefreshPages();
                    });
                }
                else
                {
                    RefreshPages();
                }

                // A new timer is created on each appearance. AutoReset keeps it firing at the
                // configured interval until OnDisappearing disposes it.
                _dataUpdateTimer = new Timer
                {
                    Interval = this._settings.Global().DefaultDataReloadIntervalMilliseconds,
                    AutoReset = true
                };
                _dataUpdateTimer.Elapsed += DataUpdateTimer_Elapsed;
                _dataUpdateTimer.Enabled = true;

                TrackTabAppearing("TrafficMessages");
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }

        }

        /// <summary>
        /// Raised on a thread-pool thread by System.Timers.Timer. RefreshPages dispatches to the
        /// main thread itself, so no marshaling is needed here.
        /// </summary>
        private void DataUpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            RefreshPages();
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();

            _eventAggregator.GetEvent<ApplicationInitializedEvent>().Unsubscribe(_bootstrapperInitializedEventToken);
            _eventAggregator.GetEvent<ApplicationActivatedEvent>().Unsubscribe(_applicationActivatedEventToken);
            _eventAggregator.GetEvent<ShowTrafficMessagesFilterContentEvent>().Unsubscribe(_showBottomSheetFilterEventToken);
            _eventAggregator.GetEvent<CreateTrafficMessagesFilterContentEvent>().Unsubscribe(_createFilterEventToken);

            // Disposing stops further Elapsed callbacks. OnAppearing builds a new timer the next
            // time the page is shown.
            _dataUpdateTimer.Dispose();
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);
                IsFilterButtonVisible = false;

                // TryGetValue leaves the string null when the key is absent. Values that are not
                // one of the _tabs names are ignored, so the current tab is kept.
                parameters.TryGetValue("TrafficPageNavigationParameter", out string navigationParameter);
                if (navigationParameter != null && _tabs.Contains(navigationParameter))
                {
                    // Storing the name also makes the next OnAppearing skip the automatic tab
                    // choice and keep this tab.
                    _selectedRegionViewName = navigationParameter;
                    SelectedTabIndex = _tabs.IndexOf(navigationParameter);
                    // Refreshes explicitly because the SelectedTabIndex setter raises nothing when
                    // the index is unchanged.
                    RefreshPages();
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// Always includes "DataInitialized" and "ForceRefresh". "QueryBuilder" is added only while
        /// a confirmed search exists, so after InitFilter clears it the target view gets no query
        /// key at all.
        /// </summary>
        private INavigationParameters PrepareNavigationParameters(bool forceRefresh = false)
        {
            var navParameters = new NavigationParameters { { "DataInitialized", _bootstrapper.AppInitState.WebCamsInitialized }, { "ForceRefresh", forceRefresh } };
            if (_queryBuilder != null)
            {
                navParameters.Add("QueryBuilder", _queryBuilder);
            }

            return navParameters;
        }
        public override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // Every change of the selected tab prepares the page, reloads the newly selected
            // region and then handles the snack bar message, in that order.
            if (propertyName == nameof(SelectedTabIndex))
            {
                PreparePage();
                RefreshPages();

                this.HandleSnackBarMessage();
            }
        }
        /// <summary>
        /// All UI work is posted to the main thread, so callers on timer, aggregator or Task.Run
        /// threads can call this directly. SelectedTabIndex must be a valid index into _tabs, from
        /// 0 to 4. An index of -1 from a failed IndexOf makes the indexer throw.
        /// </summary>
        private void RefreshPages()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // IsRefreshing is set and cleared within the same main-thread callback, around the
                // navigation call.
                IsRefreshing = true;

                // Each tab name maps to its own region. Every case passes ForceRefresh as true, so
                // the target view receives a forced refresh on tab changes, timer ticks and
                // activations alike.
                switch (_tabs[SelectedTabIndex])
                {
                    case "InformationMessagesPageView":
                        NavigateInsideRegion("TrafficInformationRegion", _tabs[SelectedTabIndex],
                                                     PrepareNavigationParameters(true));

                        break;
                    case "TrafficCloseByView":
                        NavigateInsideRegion("TrafficClosebyRegion", _tabs[SelectedTabIndex],
                                             PrepareNavigationParameters(true));

                        break;
                    case "TrafficNavigationView":
                        NavigateInsideRegion("TrafficMessagesRegion", _tabs[SelectedTabIndex],
                                             PrepareNavigationParameters(true));

                        break;
                    case "ConstrictionSitesNavigationView":
                        NavigateInsideRegion("TrafficConstructionRegion", _tabs[SelectedTabIndex],
                                             PrepareNavigationParameters(true));

                        break;
                    case "WaitingTimeView":
                        NavigateInsideRegion("TrafficBordertimesRegion", _tabs[SelectedTabIndex],
                                             PrepareNavigationParameters(true));

                        break;
                }

                IsRefreshing = false;
            });
        }
        public void OpenFilter()
        {
            try
            {
                // Shows the sheet locally and also publishes the show event. This view model's own
                // subscription from OnAppearing receives that event and sets IsBottomSheetVisible
                // to true again through ShowFilter.
                ShowFilterBottomSheet = true;
                IsBottomSheetVisible = true;
                _eventAggregator.GetEvent<ShowTrafficMessagesFilterContentEvent>().Publish(new ShowTrafficMessagesFilterEventParams(true));
            }
            catch (Exception e)
            {
                _log.Error(e.Message);
            }
        }
        public void ResetFilter()
        {
            try
            {
                // Does nothing unless InitFilter has stored both defaults and the filter still
                // holds exactly the two kilometre items, with "from" at index 0 and "to" at index
                // 1.
                if (string.IsNullOrEmpty(_defaultFilterKmFrom)
                    || string.IsNullOrEmpty(_defaultFilterKmTo)
                    || FilterItems?.Count != 2)
                {
                    return;
                }

                var kmFromItem = FilterItems[0];
                var kmToItem = FilterItems[1];

                kmFromItem.ItemValue = _defaultFilterKmFrom;
                kmToItem.ItemValue = _defaultFilterKmTo;

                // The option button text goes back to the item label, so the values typed earlier
                // are no longer shown on the buttons.
                kmFromItem.FilterOptionButton.Text = kmFromItem.ItemLabel;
                kmToItem.FilterOptionButton.Text = kmToItem.ItemLabel;

                // Only the flags and the displayed values are reset. _queryBuilder keeps the last
                // confirmed search until ExecuteSearch or InitFilter replaces or clears it.
                IsFilterSet = false;
                IsResetButtonVisible = false;
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message);
            }
        }
        public void ShowFilter(bool show)
        {
            // Called from this view model's ShowTrafficMessagesFilterContentEvent subscription, so
            // any publisher of that event can open or close the sheet here.
            IsBottomSheetVisible = show;
        }
        private void ActivateAndFilterRegion(MenuNavigationModel selectedTrafficNavElement)
        {
            if (selectedTrafficNavElement != null)
            {
                // A name missing from _tabs gives -1. Through the property change, RefreshPages
                // would then index _tabs with -1 and throw. A null element is ignored.
                SelectedTabIndex = _tabs.IndexOf(selectedTrafficNavElement.Name);
            }
        }
        private void ExecuteSearch()
        {
            try
            {
                IsBottomSheetVisible = false;
                // Each confirm builds a fresh query and replaces the previous one, so earlier
                // conditions do not accumulate.
                _queryBuilder = new QueryBuilder<ConstructionSiteModel>();

                // Parsed with the current culture, so whether a value like "10,5" or "10.5" parses
                // depends on the device locale. A failed parse leaves the out value at 0.
                var hasFilterMinValue = double.TryParse(FilterItems[0].ItemValue, out var filterMinValue);
                var hasFilterMaxValue = double.TryParse(FilterItems[1].ItemValue, out var filterMaxValue);

                // If a bound does not parse, bridator predicate is false for every site. For example,
                // from "10" and to "50" keeps sites with KmFrom >= 10 and KmTo <= 50.
                _queryBuilder
                    .And(FilterItems[0].ItemLabel, model => hasFilterMinValue && model.KmFrom >= filterMinValue);

                // Indexing FilterItems while it is null or holds fewer than two items throws. That
                // exception is caught below, so the sheet closes with no query change and no
                // refresh.
                _queryBuilder
                    .And(FilterItems[1]?.ItemLabel, model => hasFilterMaxValue && model.KmTo <= filterMaxValue);

                var defaultFilterKmFrom = filterMinValue;
                var defaultFilterKmTo = filterMaxValue;

                // TryParse overwrites the initial values, and an unparsable default becomes 0. For
                // example, with defaults "0" and "100", input "10" and "100" sets IsFilterSet to
                // true, while input "0" and "100" sets it to false.
                double.TryParse(_defaultFilterKmFrom, out defaultFilterKmFrom);
                double.TryParse(_defaultFilterKmTo, out defaultFilterKmTo);

                IsFilterSet = hasFilterMinValue && hasFilterMaxValue
                              && (filterMinValue != defaultFilterKmFrom || filterMaxValue != defaultFilterKmTo);

                // Reloads the current tab so the view receives the new QueryBuilder through
                // PrepareNavigationParameters.
                _singleExecutionGuard.RunAction(RefreshPages);
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }
        private void InitFilter(string kmFrom, string kmTo)
        {
            try
            {
                // The button is shown only when both bounds are non-empty. Whitespace-only strings
                // still count as present here.
                IsFilterButtonVisible = !string.IsNullOrEmpty(kmFrom) && !string.IsNullOrEmpty(kmTo);

                if (IsFilterButtonVisible)
                {
                    // Items and defaults are created only while no items exist. Later events with
                    // other bounds keep the existing items, the values the user entered and the
                    // original defaults.
                    if (FilterItems == null || !FilterItems.Any())
                    {
                        _defaultFilterKmFrom = kmFrom;
                        _defaultFilterKmTo = kmTo;

                        FilterItems = new ObservableCollection<FilterItemModel>
                        {
                            new FilterItemModel
                            {
                                ItemName = TranslationHelper.GetResource(RESX.TranslationKeys.KmFrom),
                                ItemValue = kmFrom,
                                Category = "DistanceRange",
                                IsSelected = true
                            },
                            new FilterItemModel
                            {
                                ItemName = TranslationHelper.GetResource(RESX.TranslationKeys.KmTo),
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
                    // Clears and refreshes only when items exist and a search has been confirmed.
                    // Items without a confirmed query are kept as they are, even though the button
                    // is now hidden.
                    if ((FilterItems?.Any() ?? false) && _queryBuilder != null)
                    {
                        FilterItems = null;
                        _queryBuilder = null;

                        _singleExecutionGuard.RunAction(RefreshPages);
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }
    }
}
