/*
 * Downloads park-and-ride data from the Odo backend, keeps it in a local database and serves it
 * from the application cache. The download goes through a generic helper that turns failures,
 * empty answers and not-modified answers into null. Entries without a road ID are then dropped,
 * the rest are written to the database, and the cache is reloaded from it. Readers get either the
 * default cache entry, rebuilt from the database when empty, or a named cache entry that callers
 * fill through StoreParkAndDriveInCache. The asynchronous public methods log and swallow
 * exceptions, returning null where they have a result.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Threading.Tasks;
    using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
    using BRIDATOR.FENREVO.Unterwegs.Common.Constants;
    using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
    using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
    using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices;
    using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
    using BRIDATOR.FENREVO.Unterwegs.Common.Models;
    using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;
    using Syncfusion.DataSource.Extensions;

    /// <inheritdoc />
    public class ParkAndDriveManager : IParkAndDriveManager
    {
        private readonly IApplicationCache _applicationCache;
        private readonly BackendServices _backendServices;
        private readonly ILoggerProxy _logger;
        private readonly IParkAndDriveDbService _parkAndRideDbService;
        /// <summary>
        /// Used only to time the download-and-store path under the DataLoadingParkAndRide_DD
        /// metric.
        /// </summary>
        private readonly IPerformanceManager _performanceManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParkAndDriveManager"/> class.
        /// </summary>
        /// <param name="backendServices">The backend services</param>
        /// <param name="logger">The logger</param>
        /// <param name="parkAndRideDbService">The DB service-class for the park and ride</param>
        /// <param name="applicationCache">The application cache</param>
        /// <param name="performanceManager">The performance manager</param>
        public ParkAndDriveManager(
            BackendServices backendServices,
            ILoggerProxy logger,
            IParkAndDriveDbService parkAndRideDbService,
            IApplicationCache applicationCache,
            IPerformanceManager performanceManager)
        {
            this._backendServices = backendServices;
            this._logger = logger;
            this._parkAndRideDbService = parkAndRideDbService;
            this._applicationCache = applicationCache;
            this._performanceManager = performanceManager;
        }

        /// <inheritdoc />
        public async Task DownloadAndStoreParkAndDriveAsync()
        {
            try
            {
                // Start here is paired with Stop after StoreParkAndDrivesAsync, so the measured
                // time spans the download, filtering, database write and cache reload.
                this._performanceManager.Start(PerformanceMetric.DataLoadingParkAndRide_DD);

                // A null download result is replaced by an empty list, so ForEach always runs and
                // an unusable download ends up as an empty entity list. ForEach comes from the
                // Syncfusion extensions, since IList<T> has none of its own.
                List<ParkAndDriveEntity> parkAndRideEntities = new ();
                ((await this.DownloadParkAndDriveAsync<ParkAndDrive>(
                        this._backendServices.Odo.GetParkAndRideAsync,
                        nameof(this._backendServices.Odo.GetParkAndRideAsync))) ?? new List<ParkAndDrive>())
                    .ForEach(par =>
                    {
                        // Entries without a road ID are skipped: with five downloaded entries of
                        // which one lacks a road ID, four entities are stored.
                        if (!par.RoadId.HasValue)
                        {
                            this._logger.Warn("The parking info (id: '{0}') has the empty road ID", par.RoadId);
                            return;
                        }

                        parkAndRideEntities.Add(par.ToEntity());
                    });

                // On a NotModified answer the helper returns null, the list stays empty and
                // nothing is written, so the database and cache keep their current data.
                await this.StoreParkAndDrivesAsync(parkAndRideEntities);
                this._performanceManager.Stop(PerformanceMetric.DataLoadingParkAndRide_DD);
            }
            catch (Exception e)
            {
                this._logger.Error(e.Message, e);
            }
        }

        /// <inheritdoc />
        public async Task<IEnumerable<ParkAndDriveModel>> GetParkAndDriveAsync()
        {
            try
            {
                // The download's own errors are swallowed, so this always goes on to read the
                // cache, which then holds either the new data or what was there before.
                await this.DownloadAndStoreParkAndDriveAsync();
                return await this.GetParkAndDriveFromCacheAsync();
            }
            catch (Exception e)
            {
                this._logger.Error(e.Message, e);
                return null;
            }
        }

        /// <inheritdoc />
        public async Task<IEnumerable<ParkAndDriveModel>> GetParkAndDriveFromCacheAsync(string name = null)
        {
            try
            {
                var parkAndDrives = this._applicationCache.GetObjects<ParkAndDriveModel>(name: name);
                // Only the unnamed default entry falls back to the database. A named entry that is
                // empty or missing is returned as it is, because RefreshCacheFromTheDatabaseAsync
                // fills only the unnamed entry.
                if (string.IsNullOrEmpty(name) && (parkAndDrives == null || !parkAndDrives.Any()))
                {
                    await this.RefreshCacheFromTheDatabaseAsync();
                    return this._applicationCache.GetObjects<ParkAndDriveModel>();
                }

                return parkAndDrives;
            }
            catch (Exception e)
            {
                this._logger.Error(e.Message, e);
                return null;
            }
        }

        /// <inheritdoc />
        public void StoreParkAndDriveInCache(
            IEnumerable<ParkAndDriveModel> parkAndRideModels,
            string name = null)
        {
            // Without a name the call does nothing, so within this class the default entry is
            // filled only from the database.
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            this._logger.Debug("Store objects with {0} in cache", name);
            this._applicationCache.RefreshCache(parkAndRideModels, name);
        }

        private async Task<IList<T>> DownloadParkAndDriveAsync<T>(
            Func<bool, Task<ServiceResponse<IList<T>>>> action,
            string serviceName)
            where T : class
        {
            try
            {
                // The argument false is passed to the backend call; bridator meaning is up to that
                // call.
                var parkAndRideResponse = await action.Invoke(false);
                // A NotModified status is accepted even though IsSuccess is false. Any other
                // unsuccessful status throws, and the local catch turns that into a logged null.
                if (parkAndRideResponse?.IsSuccess != true && parkAndRideResponse.StatusCode != HttpStatusCode.NotModified)
                {
                    throw new InvalidOperationException($"The {serviceName} has finished failed.");
                }

                var parkAndRideData = parkAndRideResponse.Data;
                // Missing data and an empty list are treated alike, and only the log level
                // differs: Info for NotModified, Warn otherwise. The caller gets null either way.
                if (parkAndRideData == null || !parkAndRideData.Any())
                {
                    if (parkAndRideResponse.StatusCode == HttpStatusCode.NotModified)
                    {
                        this._logger.Info("The data from the {0} service is not modified", serviceName);
                    }
                    else
                    {
                        this._logger.Warn("The {0} hasn't send any data.", serviceName);
                    }

                    return null;
                }

                return parkAndRideData;
            }
            catch (Exception e)
            {
                this._logger.Error(e.Message, e);
                return null;
            }
        }

        /// <summary>
        /// Refreshes the cache from the db
        /// </summary>
        private async Task RefreshCacheFromTheDatabaseAsync()
        {
            try
            {
                this._logger.Debug("Refresh cache from the DB");
                var entities = await this._parkAndRideDbService.GetAsync();

                // Entities are converted to models lazily through Select, and a null database
                // result is passed to RefreshCache as null.
                var parkAndDrives = entities?.Select(e => e.ToModel());
                this._applicationCache.RefreshCache(parkAndDrives);
            }
            catch (Exception e)
            {
                this._logger.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Stores a list of park and rides into cache and database
        /// </summary>
        /// <param name="parkAndRideEntities">The list of park and rideEntity Models</param>
        private async Task StoreParkAndDrivesAsync(IList<ParkAndDriveEntity> parkAndRideEntities)
        {
            try
            {
                // An empty list is never written, so the database keeps bridator last good contents.
                if (parkAndRideEntities?.Any() != true)
                {
                    return;
                }

                this._logger.Debug("Store parking infos into the DB (Number of models: {0})", parkAndRideEntities.Count);

                await this._parkAndRideDbService.OverrideAllAsync(parkAndRideEntities);
                // Reloading from the database right after the write makes the cache hold the
                // stored rows converted back to models, not the downloaded objects.
                await this.RefreshCacheFromTheDatabaseAsync();
            }
            catch (Exception exception)
            {
                this._logger.Error(exception.Message, exception);
            }
        }
    }
}
