using System;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.LocationService
{
    /// <summary>
    /// Gives the device position while the location permission is granted, otherwise the place the
    /// user defined in the settings.
    /// </summary>
    public class LocationService : ILocationService
    {
        private const double DefaultLatitude = 48.20499918;
        private const double DefaultLongitude = 16.370498518;

        private readonly ILoggerProxy _logger;
        private readonly IPermissions _permissions;
        private readonly IRodisService _rodisService;
        private readonly IUserInfoService _userInfoService;
        private LocationModel _lastDeviceLocation;

        /// <summary>
        /// Initializes a new instance of the <see cref="LocationService"/> class.
        /// </summary>
        public LocationService(ILoggerProxy logger, IPermissions permissions, IRodisService rodisService, IUserInfoService userInfoService)
        {
            _logger = logger;
            _permissions = permissions;
            _rodisService = rodisService;
            _userInfoService = userInfoService;
        }

        /// <inheritdoc />
        public async Task<LocationServiceResult> GetCurrentLocationAsync(bool onlyCoordinates = false, bool refreshLocation = false)
        {
            try
            {
                if (await _permissions.CheckStatusAsync<Permissions.LocationWhenInUse>() == PermissionStatus.Granted)
                {
                    if (refreshLocation || _lastDeviceLocation == null)
                    {
                        var position = await Geolocation.GetLocationAsync();
                        if (position != null)
                        {
                            _lastDeviceLocation = new LocationModel(null, position.Latitude, position.Longitude, SharedConstants.CurrentLocationDestinationId) { IsUserLocation = true };
                        }
                    }

                    if (_lastDeviceLocation?.IsValid == true)
                    {
                        if (!onlyCoordinates && string.IsNullOrWhiteSpace(_lastDeviceLocation.Address))
                        {
                            var address = await _rodisService.GetAddressAsync(_lastDeviceLocation.Latitude, _lastDeviceLocation.Longitude);
                            _lastDeviceLocation.Address = address?.IsSuccess == true ? address.Data?.Name : null;
                        }

                        return new LocationServiceResult(_lastDeviceLocation);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Warn($"The device position is not available: {ex.Message}", ex);
            }

            var predefinedLocation = _userInfoService.PredefinedLocation;
            if (predefinedLocation != null)
            {
                predefinedLocation.IsFromSettings = true;
            }

            return new LocationServiceResult(predefinedLocation);
        }

        /// <inheritdoc />
        public LocationServiceResult GetDefaultLocation()
        {
            return new LocationServiceResult(new LocationModel(null, DefaultLatitude, DefaultLongitude, null));
        }
    }
}
