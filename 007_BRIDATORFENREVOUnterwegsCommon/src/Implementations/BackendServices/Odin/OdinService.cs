/*
 * Client for the push backend: registers a device installation and writes or deletes push
 * definitions, standard or highway. The authorization provider goes to the base class, and every
 * public method only builds a path and optional body and hands them to ExecuteRequest, which sets
 * the timeout, attaches the JSON body, sends the request and logs failures. Unlike the DiVi
 * client, exceptions are not caught here, and a non-success response is still returned, so callers
 * check both IsSuccess and null.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odin.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using System;
using System.Net;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Helpers;
using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odin
{
    public class OdinService : UnterwegsServiceBase, IOdinService
    {
        private readonly ISettings _settings;

        public OdinService(IApiClientLogger log,
            IAuthorizationProvider authorizationProvider,
            LocalizationResourceManager localizationResourceManager,
            ISettings settings,
            ILoggerProxy logger)
            : base(log, settings.Global().OdinServiceUrl, authorizationProvider, localizationResourceManager, logger)
        {
            _settings = settings;
        }

        public async Task<ServiceResponse<PushDeleteResponse>> DeleteHighwayPushDefinitionAsync(string pushId, string definitionId)
        {
            // For pushId "p1" and definitionId "42" this yields "pushdefinition/v3/p1/42"; the ids
            // are inserted as given.
            var serviceMethod = $"{OdinServiceMethods.HighwayPushDefinition}/{pushId}/{definitionId}";

            return await ExecuteRequest<PushDeleteResponse>(serviceMethod, RequestMethod.DELETE);
        }

        public async Task<ServiceResponse<PushDeleteResponse>> DeletePushDefinitionAsync(string pushId, string definitionId)
        {
            // Same scheme without the version segment: "pushdefinition/p1/42".
            var serviceMethod = $"{OdinServiceMethods.PushDefinition}/{pushId}/{definitionId}";

            return await ExecuteRequest<PushDeleteResponse>(serviceMethod, RequestMethod.DELETE);
        }

        public async Task<ServiceResponse<DeviceRegistrationResponse>> RegisterDeviceAsync(string registrationId, string deviceToken, string platform)
        {
            // The mapping is crosswise: the first argument fills InstallationId, the second fills
            // DeviceId.
            var content = new DeviceRegistrationRequest
            {
                DeviceId = deviceToken,
                InstallationId = registrationId,
                Platform = platform

            };

            // logContent is true, so the serialized body including the device token is written to
            // the debug log.
            return await ExecuteRequest<DeviceRegistrationResponse>(OdinServiceMethods.RegisterDevice, RequestMethod.POST, content, true);
        }

        public async Task<ServiceResponse<PushWriteResponse>> WriteHighwayPushDefinitionAsync(HighwayPushDefinition pushDefinition)
        {
            return await ExecuteRequest<PushWriteResponse>(OdinServiceMethods.HighwayPushDefinition, RequestMethod.PUT, pushDefinition, true);
        }

        public async Task<ServiceResponse<PushWriteResponse>> WritePushDefinitionAsync(PushDefinition pushDefinition)
        {
            return await ExecuteRequest<PushWriteResponse>(OdinServiceMethods.PushDefinition, RequestMethod.PUT, pushDefinition, true);
        }

        /// <summary>
        /// A null or empty serviceMethod throws ArgumentException before any request is built.
        /// logContent only matters when content is present, since only a body is logged.
        /// </summary>
        private async Task<ServiceResponse<T>> ExecuteRequest<T>(string serviceMethod, string requestMethod, object? content = null, bool logContent = false)
        {
            if (string.IsNullOrEmpty(serviceMethod))
            {
                throw new ArgumentException(nameof(serviceMethod));
            }

            var request = await CreateRequestAsync(serviceMethod, requestMethod);
            request.Timeout = _settings.Global().DefaultHttpRequestTimeout;

            if (content != null)
            {
                SetJsonRequest(request, content);
                if (logContent)
                {
                    _logger.Debug("Request content: '{0}'", JsonConvert.SerializeObject(content));
                }
            }

            var serviceResponse = await GetResponseAsync<T>(request);

            // Guards a null ServiceResponse from GetResponseAsync; the caller receives null too.
            if (serviceResponse == null)
            {
                _logger.Error("The {0}:{1} returns null reference", nameof(GetResponseAsync), "Get");
                return null;
            }

            if (!serviceResponse.IsSuccess)
            {
                switch (serviceResponse.StatusCode)
                {
                    // 304 Not Modified returns straight away, neither logged as an error nor
                    // having its exception logged.
                    case HttpStatusCode.NotModified:
                        return serviceResponse;
                    default:
                        // Other failures are logged and fall through, so the exception check below
                        // still runs and the failed response is returned.
                        _logger.Error("Error StatusCode = {0}", serviceResponse.StatusCode);
                        break;
                }
            }

            if (serviceResponse.Exception != null)
            {
                _logger.Error(serviceResponse.Exception.Message, serviceResponse.Exception);
            }

            return serviceResponse;
        }
    }
}
