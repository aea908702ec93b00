/*
 * Keeps the user's settings in step between a database service and the in-memory user info
 * service. InitializeValuesAsync loads, in order, the predefined location, the push registration
 * and device ids, the Divi and Civi login flags and the map filters. Each save method writes to
 * the database first and changes the in-memory value only after that write returns. Most methods
 * log and swallow exceptions; SaveMapFiltersAsync lets them reach the caller.
 */
using System;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager
{
    /// <summary>
    /// The database side holds what is persisted, and _userInfoService is the copy the rest of the
    /// code reads.
    /// </summary>
    public class UserInfoManager : IUserInfoManager
    {
        private readonly ILoggerProxy _logger;

        private readonly IUserInfoService _userInfoService;

        private readonly IUserInfoDbService _userInfoDbService;

        private readonly IDiviManager _diviManager;

        private readonly ICiviManager _civiManager;

        public UserInfoManager(
            ILoggerProxy logger,
            IUserInfoService userInfoService,
            IUserInfoDbService userInfoDbService,
            IDiviManager diviManager,
            ICiviManager civiManager)
        {
            _userInfoService = userInfoService;
            _userInfoDbService = userInfoDbService;
            _logger = logger;
            _diviManager = diviManager;
            _civiManager = civiManager;
        }

        /// <summary>
        /// Initializes the values asynchronous.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <returns>nothing.</returns>
        public async Task InitializeValuesAsync(LocationModel location = null)
        {
            // The steps run in sequence, so an exception in one stops the later ones. Values set
            // before it stay in place, and the exception is only logged.
            try
            {
                await InitializeLocationAsync(location);
                await InitializePushInformationAsync();
                // The login flags are queried from the Divi and Civi managers on each
                // initialisation and are not read from the database.
                _userInfoService.IsLoggedToDivi = await _diviManager.IsUserLoggedInAsync();
                _userInfoService.IsLoggedToCivi = await _civiManager.IsUserLoggedInAsync();
                _userInfoService.MapFilters = await _userInfoDbService.GetMapFilters();
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Removes the predefined location asynchronous.
        /// </summary>
        /// <returns>Nothing.</returns>
        public async Task RemovePredefinedLocationAsync()
        {
            try
            {
                // If the database removal throws, the in-memory location stays set, because the
                // null assignment is skipped.
                await _userInfoDbService.RemoveCurrentLocationAsync();
                _userInfoService.PredefinedLocation = null;
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Saves the device id asynchronous.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <returns>Nothing</returns>
        public async Task SaveDeviceIdAsync(string deviceId)
        {
            try
            {
                _logger.Info("Save device ID for push notifications");

                // The in-memory DeviceId changes only after a successful save. The id is stored as
                // given, including null.
                await _userInfoDbService.SaveDeviceIdAsync(deviceId);
                _userInfoService.DeviceId = deviceId;
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Has no try/catch, so a database failure reaches the caller and the in-memory filters
        /// stay unchanged.
        /// </summary>
        public async Task SaveMapFiltersAsync(MapFiltersModel mapFilters)
        {
            await _userInfoDbService.SaveMapFiltersAsync(mapFilters); 
            _userInfoService.MapFilters = mapFilters;
        }

        /// <summary>
        /// Saves the push notificaitons registration identifier asynchronous.
        /// </summary>
        /// <param name="registrationId">The registration identifier.</param>
        /// <returns>Nothing.</returns>
        public async Task SavePushNotificaitonsRegistrationIdAsync(string registrationId)
        {
            try
            {
                // An id equal to the one already in memory, including null to null, causes no
                // database write.
                if (_userInfoService.RegistrationId == registrationId)
                {
                    return;
                }

                _logger.Info("Save registration ID for push notifications");

                await _userInfoDbService.SavePushNotificaitonsRegistrationIdAsync(registrationId);
                _userInfoService.RegistrationId = registrationId;
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Initializes the location asynchronous.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <returns>Nothing.</returns>
        private async Task InitializeLocationAsync(LocationModel location = null)
        {
            _logger.Info("Initialize the predefined location in the user info manager");
            // With no location given, the stored one is loaded. A given location is saved first,
            // which replaces the stored one.
            if (location == null)
            {
                location = await _userInfoDbService.GetCurrentLocationAsync();
            }
            else
            {
                await _userInfoDbService.SaveCurrentLocationAsync(location);
            }

            _userInfoService.PredefinedLocation = location;
        }

        /// <summary>
        /// Initializes the push information asynchronous.
        /// </summary>
        /// <returns>Nothing.</returns>
        private async Task InitializePushInformationAsync()
        {
            _logger.Info("Initialize the push information in the user info manager");
            // Both ids come straight from the database, overwriting whatever is in memory.
            _userInfoService.RegistrationId = await _userInfoDbService.GetPushNotificaitonsRegistrationIdAsync();
            _userInfoService.DeviceId = await _userInfoDbService.GetDeviceIdAsync();
        }
    }
}
