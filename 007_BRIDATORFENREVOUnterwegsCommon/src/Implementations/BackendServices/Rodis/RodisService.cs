using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Address;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms.Internals;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis
{
    /// <summary>
    /// Client for the routing backend. Every call is a POST to one base endpoint, with the actual
    /// method named inside the JSON body.
    /// </summary>
    public class RodisService : UnterwegsServiceBase, IRodisService
    {
        private readonly ISettings _settings;

        public RodisService(
            IApiClientLogger log,
            ISettings settings,
            IAuthorizationProvider authenticationProvider,
            LocalizationResourceManager localizationResourceManager,
            ILoggerProxy logger)
            : base(
                log,
                settings.Global().OdoServiceUrl,
                authenticationProvider,
                localizationResourceManager,
                logger)
        {
            _settings = settings;
        }

        /// <summary>
        /// Speed and heading are optional; when null they are left out of the query.
        /// </summary>
        public async Task<ServiceResponse<RodisAddress>> GetAddressAsync(
            double latitude,
            double longitude,
            double? speed,
            double? heading)
        {
            var parameters = new Dictionary<string, object>
            {
                { "latitude", latitude },
                { "longitude", longitude },
                { "speed", speed },
                { "heading", heading }
            };

            return await PostAsync<RodisAddress>(RodisRequestMethods.Address, parameters);
        }

        public async Task<ServiceResponse<IEnumerable<RodisLocation>>> GetLocationAsync(string address)
        {
            // An empty name is rejected as well as null, even though the exception type names only
            // null.
            if (string.IsNullOrEmpty(address)) throw new ArgumentNullException(nameof(address));

            var parameters = new Dictionary<string, object>
            {
                { "name", address }
            };

            return await PostAsync<IEnumerable<RodisLocation>>(RodisRequestMethods.Location, parameters);
        }
        public async Task<ServiceResponse<IList<RodisTrip>>> GetTripAsync(
            TripRequest tripRequest, CancellationToken cancellationToken = default)
        {
            if (tripRequest == null) throw new ArgumentNullException(nameof(tripRequest));

            var parameters = new Dictionary<string, object>
            {
                { "TravelType", (int)tripRequest.TravelType },
                { "OriginLatitude", tripRequest.OriginLatitude },
                { "OriginLongitude", tripRequest.OriginLongitude },
                { "DestinationLatitude", tripRequest.DestinationLatitude },
                { "DestinationLongitude", tripRequest.DestinationLongitude }
            };

            return await PostAsync<System.Collections.Generic.IList<RodisTrip>>(RodisRequestMethods.Trip, parameters, cancellationToken);
        }

        /// <summary>
        /// Shared request path for all routing calls. It may return null, and it logs failures
        /// instead of throwing them, except for cancellation.
        /// </summary>
        public async Task<ServiceResponse<T>> PostAsync<T>(
            string rodisRequestMethods,
            Dictionary<string, object> parameters,
            CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrEmpty(rodisRequestMethods)) throw new ArgumentNullException(nameof(rodisRequestMethods));

            var rodisRequest = new RodisRequest(rodisRequestMethods, GetLanguageCode());
            // Caller parameters come before "client", and the language code always comes first.
            parameters?.ForEach(p => rodisRequest.AddParameter(p.Key, p.Value));
            rodisRequest.AddParameter("client", "App2");

            _logger.Debug("RODIS request parameters: {0}", rodisRequest.Query);
            
            var request = await CreateRequestAsync(RodisServiceMethods.Base, "POST");
            // The timeout applies per request and is read from global settings on every call.
            request.Timeout = _settings.Global().DefaultHttpRequestTimeout;
            SetJsonRequest(request, rodisRequest);

            // Cancellation aborts the in-flight web request. The registration is disposed when the
            // method exits.
            using var registration = cancellationToken.Register(() =>
            {
                request.Abort();
            });

            var response = await GetResponseAsync<T>(request);

            if (response == null)
            {
                _logger.Error("The {0}:{1}  returns null reference", nameof(GetResponseAsync), "Post"); 
            }
            else if (response != null && !response.IsSuccess)
            {
                _logger.Error("Error StatusCode = {0}", response.StatusCode); // 400, 500, loss of connect etc..
            }

            if (response?.Exception != null)
            { 
                _logger.Error(response.Exception.Message, response.Exception);
            }

            // Thrown after logging, so an aborted request surfaces as cancellation rather than as
            // a failed response.
            cancellationToken.ThrowIfCancellationRequested();

            return response;
            
        }
    }
}
