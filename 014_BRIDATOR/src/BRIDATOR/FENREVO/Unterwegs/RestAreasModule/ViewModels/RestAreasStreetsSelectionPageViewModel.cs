/*
 * Supplies rest areas to the generic street selection page base class and exposes country code and
 * road selectors for them through GetCountry and GetRoad. LoadItemsAsync fetches rest stations
 * with truck information from the rest stations manager and caches them ordered by kilometre.
 * Later loads reuse that cache while it is non-empty. OnNavigatedTo stores a query builder taken
 * from the navigation parameter "QueryBuilder". When one is present, LoadItemsAsync runs it
 * through the search engine over the cached items instead of returning them all, and the
 * performance manager times the base navigation handling.
 */
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Performance;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using Prism.Events;
using Prism.Regions.Navigation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Helpers;

namespace BRIDATOR.FENREVO.Unterwegs.RestAreasModule.ViewModels
{
    [Description("Rest areas streets page")]
    public class RestAreasStreetsSelectionPageViewModel : StreetSelectionPageViewModel<ParkingInfoModel>
    {
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly IPerformanceManager _performanceManager;
        private readonly IRestStationsManager _restStationsManager;

        private readonly ISearchEngine<ParkingInfoModel> _searchEngine;
        private QueryBuilder<ParkingInfoModel> _queryBuilder;
        private IEnumerable<ParkingInfoModel> _restAreas;

        public RestAreasStreetsSelectionPageViewModel(ILoggerProxy log,
                                                      IBootstrapper bootstrapper,
                                                      INavigationServiceProxy navigationService,
                                                      IMatomoAnalyticsDecorator matomoAnalytics,
                                                      IEventAggregator eventAggregator,
                                                      LocalizationResourceManager localizationResourceManager,
                                                      ISettings settings,
                                                      ISearchEngine<ParkingInfoModel> searchEngine,
                                                      IPerformanceManager performanceManager,
                                                      IRoadsManager roadsManager,
                                                      IRestStationsManager restStationsManager) : base(log, bootstrapper, navigationService, matomoAnalytics, eventAggregator, localizationResourceManager, settings, roadsManager, performanceManager)
        {
            _restStationsManager = restStationsManager;
            _localizationResourceManager = localizationResourceManager;
            _searchEngine = searchEngine;
            _performanceManager = performanceManager;
        }

        public override Func<ParkingInfoModel, string> GetCountry()
        {
            return x => x.Road.CountryCode;
        }

        public override Func<ParkingInfoModel, RoadModel> GetRoad()
        {
            return x => x.Road;
        }

        public override bool HasData()
        {
            // This is true only after a fetch has produced at least one item, because a null cache
            // and an empty cache both count as no data, so an empty result is fetched again on the
            // next load.
            return _restAreas?.Any() ?? false;
        }

        public override bool IsRequiredDataInitialized()
        {
            return _bootstrapper.AppInitState.RestAreasInitialized;
        }

        public override async Task<IEnumerable<ParkingInfoModel>> LoadItemsAsync()
        {
            if (!HasData())
            {
                var restAreas = await _restStationsManager.GetRestStationsWithTruckInfosAsync();

                // OrderBy is deferred, so the cache holds a query that re-sorts the fetched list
                // in ascending Km order each time it is enumerated.
                _restAreas = restAreas.OrderBy(x => x.Km);
            }

            if (_queryBuilder == null)
            {
                return _restAreas;
            }
            else
            {
                // The cache itself is not reassigned here, so a later navigation with a different
                // query or no query works from the same fetched items without a new fetch.
                return _searchEngine.Execute(_queryBuilder, _restAreas);
            }
        }

        public override void OnNavigatedTo(INavigationContext navigationContext)
        {
            try
            {
                // A missing context, missing parameters or missing key yields null, which makes
                // LoadItemsAsync return the unfiltered list; the value is stored before the base
                // call so that loads made after it use this query.
                _queryBuilder = navigationContext?.Parameters?.GetValue<QueryBuilder<ParkingInfoModel>>("QueryBuilder");
                _performanceManager.Start(PerformanceMetric.RestAreasStreetSelectionPageLoading_DD);

                base.OnNavigatedTo(navigationContext);

                _performanceManager.Stop(PerformanceMetric.RestAreasStreetSelectionPageLoading_DD);
            }
            catch (Exception ex)
            {
                // Any exception during navigation is logged and swallowed rather than rethrown to
                // the navigation caller.
                _log.Error(ex.Message, ex);
            }
        }
    }
}
