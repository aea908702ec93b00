/*
 * Drives a page that lists sales locations near the device's position. Navigation must pass a
 * "DataInitialized" flag of true before any work starts. The page then reads the query builder
 * from the navigation parameters and asks the location service for the current position. It fills
 * SalesLocations from the filter's cache, then replaces that list with a fresh location-based
 * query stored under the same key. Two flags let the view show either a no-position box or a
 * no-results box. Selecting an item opens the details page.
 */
namespace BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.ViewModels
{
    using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
    using BRIDATOR.FENREVO.Unterwegs.Common.Models;
    using BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule;
    using BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.Interfaces;
    using Prism.Navigation;
    using Prism.Regions.Navigation;
    using Prism.Commands;
    using Prism.Events;
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Collections.ObjectModel;

    public class SalesLocationCloseByPageViewModel : RegionModelBase
    {
        /// <summary>
        /// Supplies the current position that gates loading and provides the coordinates for the
        /// query.
        /// </summary>
        private readonly ILocationService _locationService;
        private readonly ISalesLocationsFilter _salesLocationFilter;

        /// <summary>
        /// Set from the "QueryBuilder" navigation parameter on each navigation and passed unchanged
        /// to the filter query.
        /// </summary>
        private QueryBuilder<SalesLocationModel> _queryBuilder;

        public SalesLocationCloseByPageViewModel(
                                                    ILoggerProxy log,
                                                    INavigationServiceProxy navigationService,
                                                    IMatomoAnalyticsDecorator matomoAnalytics,
                                                    IEventAggregator eventAggregator,
                                                    ISettings settings,
                                                    ILocationService locationService,
                                                    ISalesLocationsFilter salesLocationFilter)
                                                    : base(log, navigationService, matomoAnalytics, eventAggregator, settings)
        {
            // Both boxes start hidden, so neither shows before OnNavigatedTo has checked the
            // position and the results.
            ShowNoLocationInfoBox = false;
            ShowNoSalesLocationsAvailableInfoBox = false;
            _locationService = locationService;
            _salesLocationFilter = salesLocationFilter;


            // The command sends the selected model and the list as it stands when the command
            // runs. The details page therefore gets the item together with its neighbours.
            this.OpenDetailsCommand = new DelegateCommand<SalesLocationModel>(async model =>
            {
                var navigationParameters = new NavigationParameters();
                navigationParameters.Add("PointOfInterest", model);
                navigationParameters.Add("PointOfInterestNavigatorList", this.SalesLocations);
                await navigationService.NavigateAsync("SalesLocationDetailsPage", navigationParameters);
            });
        }

        private DelegateCommand<SalesLocationModel> openDetailsCommand;

        public DelegateCommand<SalesLocationModel> OpenDetailsCommand
        {
            get => openDetailsCommand;
            set
            {
                // Assigning the same instance raises no change notification.
                if (Equals(OpenDetailsCommand, value))
                {
                    return;
                }

                openDetailsCommand = value;
                OnPropertyChanged("OpenDetailsCommand");
            }
        }

        private QueryBuilder<SalesLocationModel> queryBuilder;

        public QueryBuilder<SalesLocationModel> QueryBuilder
        {
            set
            {
                if (Equals(QueryBuilder, value))
                {
                    return;
                }

                queryBuilder = value;
                OnPropertyChanged("QueryBuilder");
            }
            get => queryBuilder;
        }

        private ObservableCollection<SalesLocationModel> salesLocations;

        public ObservableCollection<SalesLocationModel> SalesLocations
        {
            set
            {
                // ObservableCollection does not override Equals, so this compares references. Both
                // loaders build a new collection, so each load notifies the view even when the
                // items are the same.
                if (Equals(SalesLocations, value))
                {
                    return;
                }

                salesLocations = value;
                OnPropertyChanged("SalesLocations");
            }
            get => salesLocations;
        }

        private bool showNoLocationInfoBox;

        public bool ShowNoLocationInfoBox
        {
            get => showNoLocationInfoBox;
            set
            {
                // Setting the current value again is ignored, so the view is only told about real
                // changes.
                if (showNoLocationInfoBox == value)
                {
                    return;
                }

                showNoLocationInfoBox = value;

                OnPropertyChanged("ShowNoLocationInfoBox");
            }
        }

        private bool showNoSalesLocationsAvailableInfoBox;

        public bool ShowNoSalesLocationsAvailableInfoBox
        {
            get => showNoSalesLocationsAvailableInfoBox;
            set
            {
                if (showNoSalesLocationsAvailableInfoBox == value)
                {
                    return;
                }

                showNoSalesLocationsAvailableInfoBox = value;

                OnPropertyChanged("ShowNoSalesLocationsAvailableInfoBox");
            }
        }

        /// <summary>
        /// Callers cannot await an async void method. Every failure is therefore caught and logged
        /// here, and the indicator is stopped in finally on every path.
        /// </summary>
        public override async void OnNavigatedTo(INavigationContext navigationContext)
        {
            try
            {
                _queryBuilder = navigationContext?.Parameters?.GetValue<QueryBuilder<SalesLocationModel>>("QueryBuilder");
                // Because of the null-conditional access, the result is a bool?. A missing context
                // or missing parameters give null, and only an explicit true lets loading go
                // ahead.
                var isDataInitialized = navigationContext?.Parameters?.GetValue<bool>("DataInitialized");
                if (isDataInitialized == true)
                {
                    var location = await _locationService.GetCurrentLocationAsync(true, false);
                    // The pattern matches both a null result and one whose IsValid is false.
                    // Either way the no-position box replaces the no-results box and the method
                    // returns before loading starts. The finally block still calls
                    // StopLoadingActivityIndicator.
                    if (location is not { IsValid: true })
                    {
                        this.ShowNoLocationInfoBox = true;
                        this.ShowNoSalesLocationsAvailableInfoBox = false;
                        return;
                    }

                    // The cache is read before the query runs, so cached items are visible while
                    // the slower query is awaited. The query result then replaces them.
                    await StartLoadingActivityIndicator();
                    InitializeSalesLocationsFromCache();
                    await InitializeCloseBySalesLocationsAsync(location);
                }
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
            finally
            {
                this.StopLoadingActivityIndicator();
            }
        }

        private async Task InitializeCloseBySalesLocationsAsync(Common.Implementations.LocationService.LocationServiceResult location)
        {
            try
            {
                // Only reached with a valid position, so any earlier no-position box is hidden.
                ShowNoLocationInfoBox = false;

                // The key matches the one used for the cache lookup in
                // InitializeSalesLocationsFromCache. If the query throws, the cached list stays
                // shown and the no-results box keeps bridator value.
                var result = await _salesLocationFilter.GetAsync("SalesLocationCloseByPageViewModel", location.Location.Latitude, location.Location.Longitude, 20, _queryBuilder, 50_000);
                // Replaces the cached list wholesale rather than merging into it.
                this.SalesLocations = new ObservableCollection<SalesLocationModel>(result);
                // An empty result sets the box to true, and a single returned location sets it to
                // false.
                this.ShowNoSalesLocationsAvailableInfoBox = !this.SalesLocations.Any();
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
            finally
            {
                // Runs whether the query succeeds or throws, before OnNavigatedTo's own finally
                // stops the loading indicator.
                this.StopActivityIndicator();
            }
        }

        private void InitializeSalesLocationsFromCache()
        {
            try
            {
                // The returned value is used directly, without awaiting.
                var cachedResults = _salesLocationFilter.GetFromCacheAsync("SalesLocationCloseByPageViewModel");
                // A null or empty cache leaves SalesLocations untouched, so the list shown from an
                // earlier load is not cleared.
                if (cachedResults != null && cachedResults.Any())
                {
                    this.SalesLocations = new ObservableCollection<SalesLocationModel>(cachedResults);
                }
            }
            catch (Exception e)
            {
                // A cache failure is only logged, so the live query in
                // InitializeCloseBySalesLocationsAsync still runs afterwards.
                _log.Error(e.Message, e);
            }
        }
    }
}
