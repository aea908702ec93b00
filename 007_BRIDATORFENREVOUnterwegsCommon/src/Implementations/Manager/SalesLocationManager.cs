/*
 * Keeps sales locations in three tiers: the backend points-of-sale service, a local database and
 * the application cache. A download replaces every stored row with the fetched set, then reloads
 * the cache from the database, so the cache reflects what was written rather than the raw
 * response. When the backend reports no change or sends nothing, the cache is reloaded from the
 * existing rows instead. Reads come from the cache and fall back to a database reload only when it
 * is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager
{
    public class SalesLocationManager : ISalesLocationsManager
    {
        private readonly IApplicationCache _applicationCache;
        private readonly BackendServices.BackendServices _backendServices;
        private readonly ILoggerProxy _logger;
        private readonly IPerformanceManager _performanceManager;
        private readonly ISalesLocationDbService _salesLocationDbService;

        public SalesLocationManager(BackendServices.BackendServices backendServices, ILoggerProxy logger,
            ISalesLocationDbService salesLocationDbService, IApplicationCache applicationCache,
            IPerformanceManager performanceManager)
        {
            _backendServices = backendServices;
            _logger = logger;
            _salesLocationDbService = salesLocationDbService;
            _applicationCache = applicationCache;
            _performanceManager = performanceManager;
        }

        /// <summary>
        /// Errors are logged and swallowed, so callers never see an exception. This includes the
        /// failure thrown by the download step, and in that case the cache is left as it was. A
        /// null download result (not modified or empty) reloads the cache from the database instead
        /// of storing anything.
        /// </summary>
        public async Task DownloadAndStoreSalesLocationsAsync()
        {
            try
            {
                _performanceManager.Start(PerformanceMetric.DataLoadingSalesLocations_DD);
                var pointsOfSale = await DownloadPointsOfSaleAsync();
                if (pointsOfSale == null)
                {
                    await RefreshCacheFromTheDatabaseAsync();
                    return;
                }

                await StoreAsync(pointsOfSale);
                _performanceManager.Stop(PerformanceMetric.DataLoadingSalesLocations_DD);
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
            }
        }

        /// <summary>
        /// A null or empty cache triggers one database reload. The second read is returned as is,
        /// so an empty database still gives an empty or null result.
        /// </summary>
        public async Task<IEnumerable<SalesLocationModel>> GetSalesLocationsFromCacheAsync()
        {

            var salesLocations = _applicationCache.GetObjects<SalesLocationModel>();

            if (salesLocations?.Any() == true)
            {
                return salesLocations;
            }

            await RefreshCacheFromTheDatabaseAsync();
            return _applicationCache.GetObjects<SalesLocationModel>();
        }

        /// <summary>
        /// A null response, or any non-success status other than 304 Not Modified, throws. A
        /// success or 304 with no items returns null so the caller keeps the existing data. The
        /// returned sequence is a lazy projection, so each enumeration converts the items again.
        /// </summary>
        private async Task<IEnumerable<SalesLocationModel>> DownloadPointsOfSaleAsync()
        {
            var result = await _backendServices.Odo.GetPointsOfSaleAsync();

            if (result?.IsSuccess != true)
                if (result?.StatusCode != HttpStatusCode.NotModified)
                    throw new InvalidOperationException("The GetPointsOfSaleAsync has finished failed.");

            var pointsOfSale = result.Data;

            if (pointsOfSale?.Any() != true)
            {
                if (result.StatusCode == HttpStatusCode.NotModified)
                    _logger.Info("The data from the {0} service is not modified", nameof(_backendServices.Odo.GetPointsOfSaleAsync));
                else
                    _logger.Warn("The {0} hasn't send any data.", nameof(_backendServices.Odo.GetPointsOfSaleAsync));

                return null;
            }

            return pointsOfSale.Select(p => p.ToModel());
        }

        /// <summary>
        /// Returns null when the database service returns null; otherwise it returns a fully built
        /// list of converted rows.
        /// </summary>
        private async Task<IEnumerable<SalesLocationModel>> GetSalesLocationsFromDbAsync()
        {
            var salesLocations = new List<SalesLocationModel>();

            var salesLocationFromDb = await _salesLocationDbService.GetAsync().ConfigureAwait(false);

            if (salesLocationFromDb == null)
                return null;

            foreach (var salesLocation in salesLocationFromDb)
                salesLocations.Add(salesLocation.ToModel());

            return salesLocations;
        }

        private async Task RefreshCacheFromTheDatabaseAsync()
        {
            _logger.Debug($"Refresh cache from the DB");

            var salesLocationEntityData =
                await _salesLocationDbService.GetAsync().ConfigureAwait(false);

            // A null database result stays null here and is handed to the cache unchanged.
            var salesLocationModels = salesLocationEntityData?.Select(e => e.ToModel());
            _applicationCache.RefreshCache(salesLocationModels);
        }

        private async Task StoreAsync(IEnumerable<SalesLocationModel> salesLocations)
        {
            // Null or empty input returns before the database is touched, so an empty download
            // never wipes the stored rows.
            if (salesLocations?.Any() != true) return;

            _logger.Debug("Store sales locations into the DB (Number of models: {0})", salesLocations.Count());

            await _salesLocationDbService.OverrideAllAsync(salesLocations
                .Select(sl => sl.ToEntity())).ConfigureAwait(false);

            // Reloading from the database after the overwrite keeps the cache identical to the
            // stored rows.
            await RefreshCacheFromTheDatabaseAsync();
        }
    }
}
