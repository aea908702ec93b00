/*
 * Downloads road data from the backend, merges it into the local roads database, and reads stored
 * roads back filtered by external ID. The download logs and returns on a failed, not-modified or
 * empty response, leaving the database unchanged, and it logs exceptions without rethrowing them.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;
using System.Collections.Generic;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager
{
    /// <inheritdoc cref="IRoadsManager"/>
    public class RoadsManager : IRoadsManager
    {
        private readonly BackendServices.BackendServices _backendServices;
        private readonly ILoggerProxy _logger;
        private readonly IPerformanceManager _performanceManager;
        private readonly IRoadsDbService _roadsDbService;

        public RoadsManager(BackendServices.BackendServices backendServices, IRoadsDbService roadsDbService, ILoggerProxy logger, IPerformanceManager performanceManager)
        {
            _backendServices = backendServices;
            _roadsDbService = roadsDbService;
            _logger = logger;
            _performanceManager = performanceManager;
        }

        /// <inheritdoc />
        public async Task DownloadAndStoreRoadsAsync(bool withLastModifiedToken = true)
        {
            try
            {
                _performanceManager.Start(PerformanceMetric.DataLoadingRoads_DD);
                // The flag is passed straight to GetRoadsAsync.
                var serviceResponse = await _backendServices.Odo.GetRoadsAsync(withLastModifiedToken);

                // A NotModified response passes this check even when IsSuccess is not true; any
                // other unsuccessful response is logged and ends the download.
                if (serviceResponse?.IsSuccess != true && serviceResponse.StatusCode != HttpStatusCode.NotModified)
                {
                    _logger.Error("The {0} has finished failed.", nameof(_backendServices.Odo.GetRoadsAsync));
                    return;
                }

                var downloadedData = serviceResponse.Data;
                // Not-modified or empty data returns without writing, so the stored roads stay as
                // they were.
                if (downloadedData?.Any() != true)
                {
                    if (serviceResponse.StatusCode == HttpStatusCode.NotModified)
                    {
                        _logger.Info("The data from the {0} service is not modified", nameof(_backendServices.Odo.GetRoadsAsync));
                    }
                    return;
                }

                // Each downloaded road is converted with Convert, and all of them are passed to
                // AddOrUpdateAsync in one call.
                await _roadsDbService.AddOrUpdateAsync(serviceResponse.Data.Select(r => r.Convert()));
                _performanceManager.Stop(PerformanceMetric.DataLoadingRoads_DD);
            }
            catch (Exception e)
            {
                _logger?.Error(e.Message, e);
            }
        }

        public async Task<IEnumerable<Models.RoadModel>> GetRoadsById(IEnumerable<int> externalIds)
        {
            try
            {
                // Loads all roads and filters them in memory. The Where is deferred, so
                // externalIds is checked per road when the caller enumerates, outside this try.
                // Example: externalIds {3, 7} and stored ExternalIds 1, 3, 5 yield only the road
                // with 3.
                return (await _roadsDbService.GetAsync())
                    .Where(road => externalIds.Contains(road.ExternalId));
            }
            catch (Exception e)
            {
                _logger?.Error(e.Message, e);
            }
            // Reached only when the database read threw; gives an empty sequence instead of null.
            return Enumerable.Empty<Models.RoadModel>();
        }
    }
}
