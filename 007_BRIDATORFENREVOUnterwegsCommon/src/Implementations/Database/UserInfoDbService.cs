/*
 * Keeps a single user record, the first UserInfo row, which holds the current location, device ID,
 * push registration ID, map type and map filter flags, all stored through CommonDbContext. Each
 * method creates its own context from the factory, reads that first row, and then either maps it
 * to a model or changes some fields and saves them. The save methods create a new entity when the
 * table is empty, so the first save of any setting creates the row and later saves update it.
 * Unlike the traffic service, these methods catch no exceptions, so database errors reach the
 * caller.
 */
using System;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Constants;
using BRIDATOR.FENREVO.CommonLibraries.Database.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Microsoft.EntityFrameworkCore;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Database
{
    /// <summary>
    /// User info service.
    /// </summary>
    public class UserInfoDbService : IUserInfoDbService
    {
        #region Private fields

        /// <summary>
        /// Each call creates and disposes its own context, so no tracked entities carry over
        /// between calls.
        /// </summary>
        private readonly CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> _commonDbContextFactory;
        private readonly ILoggerProxy _logger;

        #endregion

        public UserInfoDbService(ILoggerProxy logger, CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> commonDbContextFactory)
        {
            _logger = logger;
            _commonDbContextFactory = commonDbContextFactory;
        }

        #region Public methods

        public async Task<LocationModel> GetCurrentLocationAsync()
        {
            _logger.Info("Get current location from the database");

            using var context = _commonDbContextFactory.Create();

            var userInfo = await context.UserInfo.FirstOrDefaultAsync();
            // A row with address "Main St", latitude null and longitude 8.5 gives a location at
            // (0, 8.5); a row whose address is blank gives null even when it has coordinates.
            var location = userInfo != null && !string.IsNullOrWhiteSpace(userInfo.CurrentAddress)
                ? new LocationModel(userInfo.CurrentAddress, userInfo.CurrentLatitude ?? 0d, userInfo.CurrentLongitude ?? 0d, userInfo.CurrentLocationId)
                : null;

            if (location == null)
            {
                _logger.Info("Current location is not defined");
            }
            else
            {
                _logger.Info("Current location: address='{0}', latitude='{1}', longitude='{2}'", location.Address, location.Latitude, location.Longitude);
            }

            return location;
        }

        public async Task<string> GetDeviceIdAsync()
        {
            _logger.Info("Get device ID from the database");

            using var context = _commonDbContextFactory.Create();
            var userInfo = await context.UserInfo.FirstOrDefaultAsync();

            // Null both when no row exists and when the row has no device ID stored.
            return userInfo?.DeviceId;
        }

        public async Task<MapFiltersModel> GetMapFilters()
        {
            _logger.Info("Get current mapfilters from the database");

            using var context = _commonDbContextFactory.Create();

            var userInfo = await context.UserInfo.FirstOrDefaultAsync();

            if (userInfo is null)
            {
                // With no user row the default filters are returned.
                return GlobalConstants.DefaultMapFilter;
            }

            // The stored int is cast straight to the enum, so a value outside the enum's members
            // is carried through unchanged.
            var model = new MapFiltersModel
            {
                MapType = (Enums.MapTypes)userInfo.MapType
            };

            // Filters are read only when all ten bytes exist; any other length leaves every flag
            // at bridator model default.
            if (userInfo.POIFilters?.Length == 10)
            {
                // Byte index 2 is skipped; any non-zero byte reads as true, so the byte array
                // [1,0,0,1,0,0,0,0,0,1] turns on charging stations, my routes and webcams.
                model.ShowChargingStations = Convert.ToBoolean(userInfo.POIFilters[0]);
                model.ShowConstructionSites = Convert.ToBoolean(userInfo.POIFilters[1]);
                model.ShowMyRoutes = Convert.ToBoolean(userInfo.POIFilters[3]);
                model.ShowRestAreas = Convert.ToBoolean(userInfo.POIFilters[4]);
                model.ShowSalesLocations = Convert.ToBoolean(userInfo.POIFilters[5]);
                model.ShowTrafficInformation = Convert.ToBoolean(userInfo.POIFilters[6]);
                model.ShowTrafficMessages = Convert.ToBoolean(userInfo.POIFilters[7]);
                model.ShowParkAndDrives = Convert.ToBoolean(userInfo.POIFilters[8]);
                model.ShowWebcams = Convert.ToBoolean(userInfo.POIFilters[9]);
            }

            return model;
        }

        public async Task<string> GetPushNotificaitonsRegistrationIdAsync()
        {
            _logger.Info("Get registration ID for push notifications from the database");

            using var context = _commonDbContextFactory.Create();
            var userInfo = await context.UserInfo.FirstOrDefaultAsync();
            // Null when no row exists or no registration ID has been saved.
            var registrationId = userInfo?.RegistrationId;
            return registrationId;
        }

        public async Task RemoveCurrentLocationAsync()
        {
            _logger.Info("Remove current location from the database");

            await using var context = _commonDbContextFactory.Create();

            var userInfo = await context.UserInfo.FirstOrDefaultAsync();

            if (userInfo is not null)
            {
                // CurrentLocationId is left as it is; clearing the address alone is enough for
                // GetCurrentLocationAsync to return null afterwards.
                userInfo.CurrentAddress = null;
                userInfo.CurrentLatitude = null;
                userInfo.CurrentLongitude = null;

                context.Update(userInfo);
                await context.SaveChangesAsync();
            }
        }

        public async Task RemoveMapFiltersAsync()
        {
            _logger.Info("Remove current mapfilters from the database");

            await using var context = _commonDbContextFactory.Create();

            var userInfo = await context.UserInfo.FirstOrDefaultAsync();

            if (userInfo is not null)
            {
                // Because the row is kept, a later GetMapFilters call does not return the global
                // default filters. It returns map type 0 with every flag at its model default,
                // since a null POIFilters fails the length-10 check.
                userInfo.MapType = 0;
                userInfo.POIFilters = null;

                context.Update(userInfo);
                await context.SaveChangesAsync();
            }
        }

        public async Task SaveCurrentLocationAsync(LocationModel location)
        {
            _logger.Info("Save current location into the database");
            // The location is logged before validation, so rejected values still show up in the
            // log.
            _logger.Info("Current location: address='{0}', latitude='{1}', longitude='{2}'", location?.Address, location?.Latitude, location?.Longitude);

            // Validation runs before a context is created, so an invalid location throws without
            // touching the database.
            ValidateLocation(location);

            await using var context = _commonDbContextFactory.Create();

            // When the table is empty, a new entity is created and saved, making this call the one
            // that creates the single row.
            var userInfo = await context.UserInfo.FirstOrDefaultAsync() ?? new UserInfoEntity();
            userInfo.CurrentAddress = location?.Address;
            userInfo.CurrentLatitude = location?.Latitude;
            userInfo.CurrentLongitude = location?.Longitude;

            // Update marks a new entity as added when bridator key is unset, so the same call inserts
            // or updates.
            context.Update(userInfo);
            await context.SaveChangesAsync();
        }

        public async Task SaveDeviceIdAsync(string deviceId)
        {
            _logger.Info("Save device ID into the database");
            _logger.Info("Device ID: '{0}'", deviceId);

            using var context = _commonDbContextFactory.Create();

            // Overwrites any existing device ID, including with null.
            var userInfo = await context.UserInfo.FirstOrDefaultAsync() ?? new UserInfoEntity();
            userInfo.DeviceId = deviceId;

            context.Update(userInfo);
            await context.SaveChangesAsync();
        }

        public async Task SaveMapFiltersAsync(MapFiltersModel filters)
        {
            _logger.Info("Save current mapfilters into the database");

            await using var context = _commonDbContextFactory.Create();

            var userInfo = await context.UserInfo.FirstOrDefaultAsync() ?? new UserInfoEntity();

            // The order has to match the indexes read in GetMapFilters: each flag becomes 0 or 1,
            // and slot 2 is written as zero and never read back.
            var poi = new byte[]
            {
                Convert.ToByte(filters.ShowChargingStations),
                Convert.ToByte(filters.ShowConstructionSites),
                default,
                Convert.ToByte(filters.ShowMyRoutes),
                Convert.ToByte(filters.ShowRestAreas),
                Convert.ToByte(filters.ShowSalesLocations),
                Convert.ToByte(filters.ShowTrafficInformation),
                Convert.ToByte(filters.ShowTrafficMessages),
                Convert.ToByte(filters.ShowParkAndDrives),
                Convert.ToByte(filters.ShowWebcams),
            };

            // Stored as the enum's underlying int, which GetMapFilters casts back.
            userInfo.MapType = (int)filters.MapType;
            userInfo.POIFilters = poi;

            context.Update(userInfo);
            await context.SaveChangesAsync();
        }

        public async Task SavePushNotificaitonsRegistrationIdAsync(string registrationId)
        {
            _logger.Info("Save registration ID for push notifications into the database");
            _logger.Info("Registration ID: '{0}'", registrationId);

            using var context = _commonDbContextFactory.Create();

            var userInfo = await context.UserInfo.FirstOrDefaultAsync() ?? new UserInfoEntity();
            // Overwrites any earlier registration ID, so only the latest one is kept.
            userInfo.RegistrationId = registrationId;

            context.Update(userInfo);
            await context.SaveChangesAsync();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Rejects a location with an empty address, or with a latitude or longitude that is zero
        /// or negative, by throwing an ArgumentException. For example, address "A" with coordinates
        /// (48.1, 0) is rejected.
        /// </summary>
        private void ValidateLocation(LocationModel locationModel)
        {
            if (string.IsNullOrEmpty(locationModel.Address) || locationModel.Latitude <= 0 || locationModel.Longitude <= 0)
            {
                throw new ArgumentException("Address, latitude and longitude should be defined for the current location");
            }
        }

        #endregion
    }
}
