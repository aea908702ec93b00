/*
 * Keeps the list of e-charging stations in three layers: a backend download, a local database
 * table and an application cache that readers use. DownloadAndStoreEChargingStationsAsync replaces
 * all stored rows with the downloaded set and then rebuilds the cache from the database, so the
 * cache always holds what was just written. When the backend answers NotModified, the cache is
 * rebuilt from the rows already stored. Readers take stations from the cache and reload it from
 * the database when the unnamed cache is empty. The stations can then be narrowed by a search
 * filter and sorted or limited by distance from a location.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager
{
    public class EChargingStationManager : IEChargingStationManager
    {
        private readonly IApplicationCache _applicationCache;
        private readonly BackendServices.BackendServices _backendServices;
        private readonly IDistanceCalculationService _distanceCalculationService;
        /// <summary>
        /// Runs the optional QueryBuilder filters in ExecuteSearch; it is not used when no filter
        /// is given.
        /// </summary>
        private readonly ISearchEngine<EChargingStationModel> _searchEngine;
        private readonly IEChargingStationDbService _eChargingStationDbService;

        private readonly ILoggerProxy _logger;
        private readonly IPerformanceManager _performanceManager;

        public EChargingStationManager(BackendServices.BackendServices backendServices, IEChargingStationDbService eChargingStationDbService,
            ILoggerProxy logger, IApplicationCache applicationCache,
            IPerformanceManager performanceManager, IDistanceCalculationService distanceCalculationService, ISearchEngine<EChargingStationModel> searchEngine)
        {
            _backendServices = backendServices;
            _eChargingStationDbService = eChargingStationDbService;
            _logger = logger;
            _applicationCache = applicationCache;
            _performanceManager = performanceManager;
            _distanceCalculationService = distanceCalculationService;
            _searchEngine = searchEngine;
        }

        /// <summary>
        /// Catches every exception and only logs it, so callers can't tell whether the download
        /// succeeded.
        /// </summary>
        public async Task DownloadAndStoreEChargingStationsAsync()
        {
            try
            {
                _performanceManager.Start(PerformanceMetric.DataLoadingEChargingStations_DD);

                var response = await _backendServices.Odo.GetEChargingStationsAsync();
                // A NotModified status is not counted as a failure here. Other failures are
                // logged, but the method does not return and goes on to check the data.
                if (!(response?.IsSuccess is true) && response.StatusCode != System.Net.HttpStatusCode.NotModified)
                {
                    _logger.Error("The {0} has finished failed.", "GetEChargingStationsAsync");
                }

                // An empty or missing payload leaves the stored rows and the cache unchanged,
                // except in the NotModified case below.
                if (response.Data == null || !response.Data.Any())
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.NotModified)
                    {
                        _logger.Info("The data from the {0} service is not modified", "GetEChargingStationsAsync");
                        // With NotModified, nothing new was sent, so the cache is filled from the
                        // rows already in the database.
                        await RefreshCacheFromTheDatabaseAsync();
                    }

                    return;
                }

                // The database is written first and the cache is rebuilt from it afterwards, so
                // both hold the same converted set.
                await _eChargingStationDbService.OverrideAllAsync(response.Data.Select(e => e.ConvertToEntity()));

                await RefreshCacheFromTheDatabaseAsync();

                _performanceManager.Stop(PerformanceMetric.DataLoadingEChargingStations_DD);
            }
            catch (Exception ex)
            {
                _logger?.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Gives an empty sequence when the cache and database have no stations, but null when an
        /// exception is caught, so callers must handle both.
        /// </summary>
        public async Task<IEnumerable<EChargingStationModel>> GetClosestEChargingStationsAsync(LocationModel location, int radius = 0, QueryBuilder<EChargingStationModel> filter = null)
        {
            try
            {
                var eChargingStations = await GetEChargingStationsFromCacheAsync();

                if (eChargingStations == null || !eChargingStations.Any())
                {
                    return Enumerable.Empty<EChargingStationModel>();
                }

                // The filter runs before the distance step, so only matching stations are
                // measured.
                eChargingStations = ExecuteSearch(eChargingStations, filter);

                _performanceManager.Start(PerformanceMetric.DistanceCalculationChargingStations_OD);

                IEnumerable<EChargingStationModel> sortedEChargingStationList = null;

                // A radius of 0 (the default) means no limit: all stations are sorted by distance.
                // Any other value passes through FindObjectsInSurroundingArea with that radius.
                if (radius == 0)
                {
                    sortedEChargingStationList = _distanceCalculationService.OrderByDystance(new LocationCoordinates() { Latitude = location.Latitude, Longitude = location.Longitude }, eChargingStations);
                }
                else
                {
                    sortedEChargingStationList =
                        _distanceCalculationService.FindObjectsInSurroundingArea(new LocationCoordinates() { Latitude = location.Latitude, Longitude = location.Longitude }, eChargingStations, radius);
                }

                _performanceManager.Stop(PerformanceMetric.DistanceCalculationChargingStations_OD);

                return sortedEChargingStationList;
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// With no name, reads the unnamed cache entry and falls back to the database when it is
        /// empty. With a name, returns whatever the cache holds under that name, even if it is
        /// empty or null.
        /// </summary>
        public async Task<IEnumerable<EChargingStationModel>> GetEChargingStationsFromCacheAsync(string name = null)
        {
            try
            {
                var eChargingStations = _applicationCache.GetObjects<EChargingStationModel>(null, name);
                if (String.IsNullOrEmpty(name))
                {
                    if (eChargingStations == null || !eChargingStations.Any())
                    {
                        await RefreshCacheFromTheDatabaseAsync();

                        // Reads the cache again after the refresh so the database rows are
                        // returned. The name is not passed here because this branch only runs for
                        // the unnamed entry.
                        return _applicationCache.GetObjects<EChargingStationModel>(null);
                    }
                }

                return eChargingStations;
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
                return null;
            }
        }

        public IEnumerable<EChargingStationModel> ExecuteSearch(IEnumerable<EChargingStationModel> chargingStations, QueryBuilder<EChargingStationModel> filter)
        {
            // When either argument is null, the input is returned unchanged, so a null list stays
            // null.
            if (filter is not null && chargingStations is not null)
            {
                return _searchEngine.Execute(filter, chargingStations);
            }

            return chargingStations;
        }

        /// <summary>
        /// A null or empty name is ignored, so this method only writes named entries and never
        /// touches the unnamed cache filled from the database.
        /// </summary>
        public void StoreEChargingStationInCache(IEnumerable<EChargingStationModel> eChargingStationModels, string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return;
            }

            _logger.Debug("Store objects with {0} in cache", name);

            _applicationCache.RefreshCache(eChargingStationModels, name);
        }

        private async Task RefreshCacheFromTheDatabaseAsync()
        {
            _logger.Debug("Refresh cache from the DB");

            // If GetAsync returns null, the null-conditional makes dbEntries null, and that null
            // is passed to RefreshCache.
            var dbEntries = (await _eChargingStationDbService.GetAsync())?.Select(e => e.ConvertToModel());

            _applicationCache.RefreshCache(dbEntries);
        }
    }
}
