/*
 * Fetches the same status file as the adapter but deserializes it directly as a list of platforms,
 * each with its versioned notices, and returns the ServiceResponse unchanged. The request gets the
 * default timeout from settings; any exception is logged and the method returns null instead of
 * throwing.
 */
using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.EmergencyInfo.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Helpers;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.EmergencyInfo
{
    public class EmergencyInfoService : UnterwegsServiceBase, IEmergencyInfoService
    {
        private readonly ISettings _settings;

        public EmergencyInfoService(IApiClientLogger log,
            ISettings settings,
            LocalizationResourceManager localizationResourceManager,
            ILoggerProxy loggerProxy)
            : base(log, settings.Global().EmergencyInfoServiceUrl, null, localizationResourceManager, loggerProxy)
        {
            _settings = settings;
        }

        public async Task<ServiceResponse<IEnumerable<EmergencyInfoPlatform>>> GetEmergencyInfoAsync()
        {
            try
            {
                var request = await CreateRequestAsync("getStatus.json", RequestMethod.GET);
                request.Timeout = _settings.Global().DefaultHttpRequestTimeout;
                // Returned as is, so a failed status or missing Data is left for the caller to
                // check.
                return await GetResponseAsync<IEnumerable<EmergencyInfoPlatform>>(request);
            }
            catch (Exception exception)
            {
                _logger.Error(exception.Message, exception);
                return null;
            }
        }
    }
}
