/*
 * Keeps rest-station (parking info) data in step between the backend service, a local database and
 * an application cache. A download fetches parking infos and maps each one that has a road ID into
 * a ParkingInfoModel. It then writes the models to the database and reloads the unnamed cache
 * entry from the database, so the cache mirrors what was stored. Readers take data from the cache
 * and fall back to the database when the unnamed entry is empty. Truck parking details are
 * downloaded on demand, attached to the cached models by matching Id, and written back into the
 * cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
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
using Xamarin.Forms.Internals;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager
{
    /// <inheritdoc cref="IRestStationsManager"/>
    public class RestStationsManager : IRestStationsManager
    {
        /// <summary>
        /// Holds the ParkingInfoModel lists: the unnamed entry is the main copy, and named entries
        /// are separate copies set through StoreParkingInfoInCache.
        /// </summary>
        private readonly IApplicationCache _applicationCache;
        /// <summary>
        /// Its Odo member supplies both the parking info download and the truck parking info
        /// download.
        /// </summary>
        private readonly BackendServices.BackendServices _backendServices;
        private readonly ILoggerProxy _logger;
        /// <summary>
        /// Rest-station storage; StoreParkingInfosAsync writes to it, and it is read whenever the
        /// cache is rebuilt.
        /// </summary>
        private readonly IRestStationsDbService _parkingInfoDbService;
        private readonly IPerformanceManager _performanceManager;

        public RestStationsManager(BackendServices.BackendServices backendServices, ILoggerProxy logger,
            IRestStationsDbService parkingInfoDbService, IApplicationCache applicationCache,
            IPerformanceManager performanceManager)
        {
            _backendServices = backendServices;
            _logger = logger;
            _parkingInfoDbService = parkingInfoDbService;
            _applicationCache = applicationCache;
            _performanceManager = performanceManager;
        }

        /// <inheritdoc />
        public async Task DownloadAndStoreRestStationsAsync()
        {
            try
            {
                // Starts timing the download; the matching Stop call comes after the store step.
                _performanceManager.Start(PerformanceMetric.DataLoadingRestStations_DD);
                var parkingInfoModels = new List<ParkingInfoModel>();

                // DownloadParkingInfosAsync throws on a failed response, which lands in the catch
                // below and leaves the cache untouched. A null result means the data was not
                // modified or none arrived.
                var parkingInfos =
                    await DownloadParkingInfosAsync(_backendServices.Odo.GetParkingInfoAsync, nameof(_backendServices.Odo.GetParkingInfoAsync));
                if (parkingInfos == null)
                {
                    // Nothing new arrived, so the cache is rebuilt from the rows already stored
                    // and the last downloaded set stays available.
                    await RefreshCacheFromTheDatabaseAsync();
                    return;
                }

                foreach (var parkingInfo in parkingInfos)
                {
                    // Parking infos with empty road ID will be skipped, because
                    // we can't assign a place without a road
                    if (!parkingInfo.RoadId.HasValue)
                    {
                        _logger.Warn("The parking info (id: '{0}') has the empty road ID", parkingInfo.Id);
                        continue;
                    }

                    // Missing coordinates and kilometre values become 0 through GetValueOrDefault.
                    // SourceText is stored as ImageSource, and RoadId, known to have a value here,
                    // becomes RoadExternalId.
                    parkingInfoModels.Add(new ParkingInfoModel
                    {
                        Id = parkingInfo.Id,
                        ParkingRecordId = parkingInfo.ParkingRecordId,
                        HighwayMaintenance = parkingInfo.HighwayMaintenance,
                        ParkingImage = parkingInfo.ParkingImage,
                        ImageSource = parkingInfo.SourceText,
                        Country = parkingInfo.Country,
                        Toilet = parkingInfo.Toilet,
                        Source = parkingInfo.Source,
                        Address = parkingInfo.Address,
                        PostalCode = parkingInfo.PostalCode,
                        City = parkingInfo.City,
                        EmergencyInfo = parkingInfo.EmergencyInfo,
                        Latitude = parkingInfo.Latitude.GetValueOrDefault(),
                        Longitude = parkingInfo.Longitude.GetValueOrDefault(),
                        Km = parkingInfo.Km.GetValueOrDefault(),
                        Direction = parkingInfo.Direction,
                        DirectionTxt = parkingInfo.DirectionTxt,
                        Type = parkingInfo.Type,
                        Name = parkingInfo.Name,
                        GeneralStatus = parkingInfo.GeneralStatus,
                        ParkingSpacesTruck = parkingInfo.ParkingSpacesTruck,
                        ParkingSpacesCar = parkingInfo.ParkingSpacesCar,
                        Electric = parkingInfo.Electric,
                        Electric50_Kw = parkingInfo.Electric50_Kw,
                        ElectricAbove50_Kw = parkingInfo.ElectricAbove50_Kw,
                        ElectricComment = parkingInfo.ElectricComment,
                        GasolineStatus = parkingInfo.GasolineStatus,
                        GasolineName = parkingInfo.GasolineName,
                        GasolineHours = parkingInfo.GasolineHours,
                        GasolineUrlImg = parkingInfo.GasolineUrlImg,
                        FoodStatus = parkingInfo.FoodStatus,
                        FoodName = parkingInfo.FoodName,
                        FoodHours = parkingInfo.FoodHours,
                        FoodUrlImg = parkingInfo.FoodUrlImg,
                        FastfoodStatus = parkingInfo.FastfoodStatus,
                        FastfoodName = parkingInfo.FastfoodName,
                        FastfoodHours = parkingInfo.FastfoodHours,
                        FastfoodUrlImg = parkingInfo.FastfoodUrlImg,
                        ShopStatus = parkingInfo.ShopStatus,
                        ShopName = parkingInfo.ShopName,
                        ShopHours = parkingInfo.ShopHours,
                        ShopUrlImg = parkingInfo.ShopUrlImg,
                        HotelStatus = parkingInfo.HotelStatus,
                        HotelName = parkingInfo.HotelName,
                        HotelHours = parkingInfo.HotelHours,
                        Playground = parkingInfo.Playground,
                        Atm = parkingInfo.Atm,
                        HandicapAccessible = parkingInfo.HandicapAccessible,
                        Shower = parkingInfo.Shower,
                        Internetterminal = parkingInfo.Internetterminal,
                        CoachFriendly = parkingInfo.CoachFriendly,
                        Wifi = parkingInfo.Wifi,
                        Defibrillator = parkingInfo.Defibrillator,
                        Webcams = parkingInfo.Webcams,
                        RoadExternalId = parkingInfo.RoadId
                    });
                    
                }

                // If every entry was skipped for a missing road ID, the list is empty and
                // StoreParkingInfosAsync leaves both the database and the cache unchanged.
                await StoreParkingInfosAsync(parkingInfoModels);
                _performanceManager.Stop(PerformanceMetric.DataLoadingRestStations_DD);
            }
            catch (Exception e)
            {
                // Every exception from the download, mapping or store is logged here and not
                // rethrown, so callers keep seeing the previous cache contents.
                _logger.Error(e.Message, e);
            }
        }

        /// <inheritdoc />
        public async Task<IEnumerable<ParkingInfoModel>> GetRestStationsFromCacheAsync(string name = null)
        {

            // Passes name as the cache key; null reads the unnamed main entry.
            var restareas = _applicationCache.GetObjects<ParkingInfoModel>(null, name);
            // The database fallback only applies to the unnamed cache. A named cache that is empty
            // returns bridator empty or null result unchanged.
            if (string.IsNullOrEmpty(name) && (restareas == null || !restareas.Any()))
            {
                await RefreshCacheFromTheDatabaseAsync();
                // Reads the unnamed entry again after the reload. If the database was empty too,
                // the result is whatever the cache gives for an empty entry.
                return _applicationCache.GetObjects<ParkingInfoModel>();
            }

            return restareas;
        }

        /// <inheritdoc />
        public async Task<IEnumerable<ParkingInfoModel>> GetRestStationsWithTruckInfosAsync()
        {
            try
            {
                // Takes the cache-or-database list and enriches it with truck data; any failure
                // here yields null instead of an exception.
                var restStations = await GetRestStationsFromCacheAsync();
                return await DownloadAndAssignTruckParkingInfo(restStations);
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
                return null;
            }
        }

        /// <summary>
        /// Writes a separate named copy into the cache. A null or empty name returns without
        /// writing, so the unnamed main entry cannot be replaced through this method.
        /// </summary>
        public void StoreParkingInfoInCache(IEnumerable<ParkingInfoModel> parkingInfoModels, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            _logger.Debug("Store objects with {0} in cache", name);
            _applicationCache.RefreshCache(parkingInfoModels, name);
        }

        private async Task<IEnumerable<ParkingInfoModel>> DownloadAndAssignTruckParkingInfo(IEnumerable<ParkingInfoModel> parkingInfoModels)
        {
            try
            {
                // Null or empty input is returned as is, with no truck download.
                if (parkingInfoModels?.Any() != true)
                {
                    return parkingInfoModels;
                }
                // A failed truck download throws, and the catch then returns null. A not-modified
                // or empty response gives null, so no truck info is attached, but the cache is
                // still refreshed below.
                var truckParkingInfos  =
                    await DownloadParkingInfosAsync(_backendServices.Odo.GetTruckParkingInfoAsync, nameof(_backendServices.Odo.GetTruckParkingInfoAsync));

                // Builds an index by Id over the entries whose Id is not null; a duplicate Id
                // makes ToDictionary throw, and the catch turns that into null. Example: with
                // truck entries A and B, a parking info with Id B gets B's counts and one with Id
                // C gets nothing.
                var truckParkingInfosLookup = truckParkingInfos?.Where(tpi => tpi.Id != null).ToDictionary(tpi => tpi.Id, tpi => tpi);
                if (truckParkingInfosLookup?.Any() == true)
                {
                    parkingInfoModels.ForEach(p =>
                    {
                        // if truckParkingInfosLookup has the value for the given parking info
                        // generate a truck parking info model
                        if (truckParkingInfosLookup.TryGetValue(p.Id, out var truckParkingInfo))
                        {
                            // Missing counts become 0. Models with no matching Id keep whatever
                            // TruckParkingInfo they already had.
                            p.TruckParkingInfo = new TruckParkingInfoModel
                            {
                                Id = truckParkingInfo.Id,
                                NumberParkingPlaces = truckParkingInfo.NumberParkingPlaces.GetValueOrDefault(),
                                FreeParkingPlaces = truckParkingInfo.FreeParkingPlaces.GetValueOrDefault(),
                                OccupiedParkingPlaces = truckParkingInfo.OccupiedParkingPlaces.GetValueOrDefault(),
                                Status = truckParkingInfo.Status
                            };
                        }
                    });
                }

                // Also store parking infos in the application cache
                _applicationCache.RefreshCache(parkingInfoModels);
                // Returns the unnamed cache contents after the refresh, not the input sequence
                // itself.
                return _applicationCache.GetObjects<ParkingInfoModel>();
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
                return null;
            }
        }

        /// <summary>
        /// Shared download helper: calls the given service with false as its bool argument and
        /// turns the response into a list or null. serviceName only feeds the log and exception
        /// text.
        /// </summary>
        private async Task<IList<T>> DownloadParkingInfosAsync<T>(Func<bool, Task<ServiceResponse<IList<T>>>> action, string serviceName)
            where T : class
        {
            var serviceResponse = await action(false);

            // A NotModified response passes this check even when IsSuccess is not true; any other
            // unsuccessful response throws.
            if (serviceResponse?.IsSuccess != true && serviceResponse.StatusCode != HttpStatusCode.NotModified)
            {
                throw new InvalidOperationException($"The {serviceName} has finished failed.");
            }

            var downloadedData = serviceResponse.Data;
            if (downloadedData?.Any() != true)
            {
                if (serviceResponse.StatusCode == HttpStatusCode.NotModified)
                {
                    _logger.Info("The data from the {0} service is not modified", serviceName);
                }
                else
                {
                    _logger.Warn("The {0} hasn't send any data.", serviceName);
                }

                // Null covers both not-modified and empty responses, so callers cannot tell them
                // apart; only the log level differs.
                return null;
            }

            return downloadedData;
        }

        /// <summary>
        /// Reads all stored rows and converts each with ToModel. Returns null when the database
        /// service returns null, and an empty list when it returns no rows.
        /// </summary>
        private async Task<IEnumerable<ParkingInfoModel>> GetRestStationsFromDbAsync()
        {
            var parkingInfoModels = new List<ParkingInfoModel>();
            var parkingInfoEntity = await _parkingInfoDbService.GetAsync();
            if (parkingInfoEntity == null)
            {
                return null;
            }

            foreach (var entity in parkingInfoEntity)
            {
                parkingInfoModels.Add(entity.ToModel());
            }

            return parkingInfoModels;
        }

        private async Task RefreshCacheFromTheDatabaseAsync()
        {
            _logger.Debug("Refresh cache from the DB");
            var entities = await _parkingInfoDbService.GetAsync();
            // Select is lazy, so ToModel runs when the cache enumerates the sequence; a null
            // result from the database is passed on as null.
            var parkingInfoFromDb = entities?.Select(e => e.ToModel());

            // The null name targets the unnamed main entry, which GetRestStationsFromCacheAsync
            // reads by default.
            _applicationCache.RefreshCache(parkingInfoFromDb, null);
        }

        private async Task StoreParkingInfosAsync(IList<ParkingInfoModel> parkingInfoModels)
        {
            // Empty input returns early, so an empty download cannot reach OverrideAllAsync or the
            // cache.
            if (parkingInfoModels?.Any() != true)
            {
                return;
            }

            _logger.Debug("Store parking infos into the DB (Number of models: {0})", parkingInfoModels.Count);
            await _parkingInfoDbService.OverrideAllAsync(parkingInfoModels.Select(pi => pi.ToEntity()));
            // Reloads the cache from the database so it holds the entities as stored, converted
            // back, instead of the in-memory models.
            await RefreshCacheFromTheDatabaseAsync();
        }
    }
}
