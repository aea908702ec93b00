/*
 * Keeps junction data in a backend download, a local database table and an application cache.
 * DownloadAndStoreJunctionsAsync replaces all stored junctions with the downloaded set, but does
 * not touch the cache. GetJunctionsFromCacheAsync only reloads the cache from the database when
 * the cache is empty or null, so a cache that is already filled keeps its entries after a new
 * download. GetJunctionsFromDbAsync reads the table directly and skips the cache.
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
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager
{
    public class JunctionsManager : IJunctionsManager
    {
        private readonly IApplicationCache _applicationCache;

        private readonly BackendServices.BackendServices _backendServices;

        private readonly IJunctionsDbService _junctionsDbService;

        private readonly ILoggerProxy _logger;
        private readonly IPerformanceManager _performanceManager;

        public JunctionsManager(BackendServices.BackendServices backendServices, IJunctionsDbService junctionsDbService, ILoggerProxy logger, IPerformanceManager performanceManager, IApplicationCache applicationCache)
        {
            _backendServices = backendServices;
            _junctionsDbService = junctionsDbService;
            _logger = logger;
            _performanceManager = performanceManager;
            _applicationCache = applicationCache;
        }

        /// <summary>
        /// Exceptions are logged and not passed on, so callers can't tell whether the stored data
        /// changed.
        /// </summary>
        public async Task DownloadAndStoreJunctionsAsync()
        {
            try
            {
                _performanceManager.Start(PerformanceMetric.DataLoadingJunctions_DD);

                var response = await _backendServices.Odo.GetJunctionsAsync();
                // Unlike a NotModified status, any other failed response is logged and ends the
                // method without changing the database.
                if (!(response?.IsSuccess is true) && response.StatusCode != System.Net.HttpStatusCode.NotModified)
                {
                    _logger.Error("The {0} has finished failed.", "GetJunctionsAsync");
                    return;
                }

                // Missing or empty data leaves the stored rows as they are. A NotModified status
                // only adds an info log and does not reload anything.
                if (response.Data == null || !response.Data.Any())
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.NotModified)
                    {
                        _logger.Info("The data from the {0} service is not modified", "GetJunctionsAsync");
                    }

                    return;
                }

                // Replaces every stored junction with the converted download. The cache is not
                // refreshed here.
                await _junctionsDbService.OverrideAllAsync(response.Data.Select(r => r.ToEntity()));

                _performanceManager.Stop(PerformanceMetric.DataLoadingJunctions_DD);
            }
            catch (Exception ex)
            {
                _logger?.Error(ex.Message, ex);
            }
        }

        public async Task<IEnumerable<JunctionModel>> GetJunctionsFromCacheAsync()
        {
            try
            {
                var junictions = _applicationCache.GetObjects<JunctionModel>();

                // An empty or null cache is treated as not loaded, so the database is read and the
                // cache is read again. If the database is empty too, that second read can still be
                // empty.
                if (junictions == null || !junictions.Any())
                {
                    await RefreshCacheFromTheDatabaseAsync();
                    return _applicationCache.GetObjects<JunctionModel>();
                }

                return junictions;
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
                return null;
            }
        }

        public async Task<IEnumerable<JunctionModel>> GetJunctionsFromDbAsync()
        {
            try
            {
                // Reads fresh rows on each call and bypasses the cache. The null-conditional gives
                // null when GetAsync returns null, and an exception also gives null.
                return (await _junctionsDbService.GetAsync())?.Select(x => x.ToModel());
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
                return null;
            }
        }

        private async Task RefreshCacheFromTheDatabaseAsync()
        {
            _logger.Debug("Refresh cache from the DB");

            // A null result from GetAsync leaves dbEntries null, and that null is passed to
            // RefreshCache.
            var dbEntries = (await _junctionsDbService.GetAsync())?.Select(e => e.ToModel());

            _applicationCache.RefreshCache(dbEntries);
        }
    }
}
