/*
 * Narrows the cached sales locations for a caller's position and stores the result under a
 * caller-given name so it can be read back later. GetAsync loads the locations from the manager's
 * cache and applies an optional query through the search engine. It then either keeps those within
 * a radius or orders them by distance, trims the result to a count, and writes it into the
 * application cache under filterName. GetFromCacheAsync reads back the entry stored under that
 * name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.Implementations
{
    public class SalesLocationsFilter : ISalesLocationsFilter
    {
        private readonly ISalesLocationsManager _salesLocationsManager;
        private readonly IDistanceCalculationService _distanceCalculationService;
        private readonly IPerformanceManager _performanceManager;
        private readonly ISearchEngine<SalesLocationModel> _searchEngine;
        private readonly IApplicationCache _applicationCache;

        public SalesLocationsFilter(
                ISalesLocationsManager salesLocationsManager,
                IDistanceCalculationService distanceCalculationService,
                ISearchEngine<SalesLocationModel> searchEngine,
                IApplicationCache applicationCache,
                IPerformanceManager performanceManager)
        {
            _salesLocationsManager = salesLocationsManager;
            _distanceCalculationService = distanceCalculationService;
            _searchEngine = searchEngine;
            _applicationCache = applicationCache;
            _performanceManager = performanceManager;
        }

        /// <summary>
        /// The steps run in a fixed order: query, then distance, then count. So with radius 5 and
        /// count 3, the result is the first three matches within 5, in the order the distance
        /// service returns them.
        /// </summary>
        public async Task<IEnumerable<SalesLocationModel>> GetAsync(
            string filterName,
            double lat,
            double lon,
            int? count = null,
            QueryBuilder<SalesLocationModel> filter = null,
            int? radius = null,
            bool? ordered = null)
        {
            ////NOTE: filterName is a must
            if (string.IsNullOrEmpty(filterName)) return null;

            var salesLocations = await _salesLocationsManager.GetSalesLocationsFromCacheAsync();

            if (filter != null)
            {
                salesLocations = _searchEngine.Execute(filter, salesLocations);
            }

            // When both radius and ordered are given, only the surrounding-area search runs and no
            // separate ordering step is applied.
            if (radius != null)
            {
                // The timing covers only the distance step, not the query or the cache write.
                _performanceManager.Start(PerformanceMetric.SalesLocationFilter);
                salesLocations = _distanceCalculationService.FindObjectsInSurroundingArea(
                       new LocationCoordinates { Latitude = lat, Longitude = lon }, salesLocations, radius.Value);
                _performanceManager.Stop(PerformanceMetric.SalesLocationFilter);
            }
            else if (ordered == true)
            {
                _performanceManager.Start(PerformanceMetric.SalesLocationFilter);
                salesLocations = _distanceCalculationService.OrderByDystance(
                    new LocationCoordinates { Latitude = lat, Longitude = lon }, salesLocations);
                _performanceManager.Stop(PerformanceMetric.SalesLocationFilter);
            }

            if (count != null)
            {
                // Take yields at most count items, so a count larger than the set returns all of
                // them, and zero or a negative count yields nothing.
                salesLocations = salesLocations.Take(count.Value);
            }

            // filterName is the cache key, which is why GetAsync returns null early for an empty
            // name.
            _applicationCache.RefreshCache(salesLocations, filterName);

            return salesLocations;
        }

        /// <summary>
        /// Runs synchronously and returns the cached sequence directly, with the same null result
        /// for an empty name.
        /// </summary>
        public IEnumerable<SalesLocationModel> GetFromCacheAsync(string filterName)
        {
            //// NOTE: filterName is mandatory
            if (string.IsNullOrEmpty(filterName)) return null;

            return _applicationCache.GetObjects<SalesLocationModel>(name: filterName);
        }
    }
}
