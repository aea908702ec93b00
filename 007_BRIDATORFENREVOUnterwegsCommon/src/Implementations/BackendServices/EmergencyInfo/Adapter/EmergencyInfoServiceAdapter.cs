/*
 * Reads the status file as one flat record and reshapes it into the nested platform list that
 * IEmergencyInfoService returns, so it can stand where EmergencyInfoService, which reads the list
 * directly, is used. GetEmergencyInfoAsync fetches and deserializes, then Convert turns the record
 * into a single platform holding a single notice; the inner response's exception and status code
 * are carried over unchanged.
 */
using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.EmergencyInfo.Adapter.Model;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.EmergencyInfo.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Helpers;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.EmergencyInfo.Adapter
{

    public class EmergencyInfoServiceAdapter : UnterwegsServiceBase, IEmergencyInfoService
    {
        private readonly ISettings _settings;

        public EmergencyInfoServiceAdapter(IApiClientLogger log,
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
                var serviceResponse = await GetResponseAsync<EmergencyInfoDtoModel>(request);

                // If the response or its Data is null, the dereference throws and the catch below
                // turns that into a logged null result; otherwise the list always holds exactly
                // one platform.
                return new ServiceResponse<IEnumerable<EmergencyInfoPlatform>>(new EmergencyInfoPlatform[] { Convert(serviceResponse.Data) }, serviceResponse.Exception, serviceResponse.StatusCode);
            }
            catch (Exception exception)
            {
                _logger.Error(exception.Message, exception);
                return null;
            }
        }

        private static EmergencyInfoPlatform Convert(EmergencyInfoDtoModel emergencyAdapterDto)
        {
            // Only the exact, case-sensitive status "nok" enables the notice: "nok" gives true,
            // while "ok" or "NOK" give false. Version is fixed to ">0" because the flat record has
            // no version field of its own.
            var adapterItem = new EmergencyInfoItem()
            {
                Enabled = emergencyAdapterDto.Status == "nok",
                Text = emergencyAdapterDto.Text,
                Title = emergencyAdapterDto.Title,
                Type = emergencyAdapterDto.Type,
                Version = ">0",
                Url = emergencyAdapterDto.Url
            };

            //Initialize result
            EmergencyInfoPlatform emergencyInfoPlatform = new EmergencyInfoPlatform()
            {
                Platform = emergencyAdapterDto.Platform,
                Versions = new EmergencyInfoItem[] { adapterItem }
            };

            return emergencyInfoPlatform;
        }
    }
}
