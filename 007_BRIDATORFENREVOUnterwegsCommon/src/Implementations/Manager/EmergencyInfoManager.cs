/*
 * Fetches emergency notices from the backend and keeps only those meant for the current device.
 * Each backend entry carries a platform and a list of versions. Entries are kept when their
 * platform is "all" or matches the running platform, and versions are kept when they are enabled
 * and pass VersionMatches. Any failure, including a failed call or an empty payload, gives null
 * instead of an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Xamarin.Essentials.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager
{
    public class EmergencyInfoManager : IEmergencyInfoManager
    {

        private readonly BackendServices.BackendServices _backendServices;
        private readonly IDeviceInfo _deviceInfo;
        private readonly ILoggerProxy _logger;

        public EmergencyInfoManager(BackendServices.BackendServices backendServices, ILoggerProxy logger, IDeviceInfo deviceInfo)
        {
            _backendServices = backendServices;
            _logger = logger;
            _deviceInfo = deviceInfo;
        }

        public async Task<IEnumerable<EmergencyInfoModel>> GetApplicableEmergencyInfoAsync()
        {
            try
            {
                var response = await _backendServices.EmergencyInfo.GetEmergencyInfoAsync();
                if (!(response?.IsSuccess is true))
                {
                    _logger.Error("The {0} has finished failed.", "GetEmergencyInfoAsync");
                    return null;
                }

                if (response.Data is null || !response.Data.Any())
                {
                    return null;
                }

                // ToList runs the lazy filter inside the try, so a parse error in VersionMatches
                // is caught and logged here rather than thrown later at the caller.
                return ConvertAndFilter(response.Data).ToList();
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
                return null;
            }
        }

        private IEnumerable<EmergencyInfoModel> ConvertAndFilter(IEnumerable<Implementations.BackendServices.EmergencyInfo.Models.EmergencyInfoPlatform> data) => data
            .Where(x => x.Platform == "all" || x.Platform.ToLower() == Xamarin.Essentials.DeviceInfo.Platform.ToString().ToLower())
            .SelectMany(p => p.Versions
                              .Where(x => x.Enabled && this.VersionMatches(x.Version))
                              .Select(v => v.Convert())
            );

        private bool VersionMatches(string version)
        {
            // Semantic Version:
            // patch is ignored (devicename and build)
            var deviceMajor = _deviceInfo.Version.Major;
            // Takes the characters before the first digit. For an input such as "<=12.3", this
            // gives "<=".
            var versionMajor = new string(version.TakeWhile(x => !char.IsDigit(x)).ToArray());
            // Parses only the first run of digits, so "<=12.3" gives 12 and ".3" is never read. A
            // string with no digits makes int.Parse throw.
            var versionMinor = int.Parse(new string(version.SkipWhile(x => !char.IsDigit(x)).TakeWhile(char.IsDigit).ToArray()));

            return NumberHelper.Compare(deviceMajor, versionMajor, versionMinor);
        }

    }
}
