/*
 * Reads the backend datasets over HTTP GET and hands each back as a ServiceResponse wrapping a
 * list of model objects. Each public getter only picks a path from OdoServiceMethods and forwards
 * to ExecuteRequest. ExecuteRequest builds the query, sends it through the base class and logs
 * failures. When a getter is asked to use the last-modified token, ExecuteRequest reads the token
 * stored for that path from IBackendDbService and sends it. After a success it saves the new
 * token. A NotModified reply is returned without any error logging.
 */
using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms.Internals;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo
{
    public class OdoService : UnterwegsServiceBase, IOdoService
    {
        /// <summary>
        /// Stores and reads the last-modified token for each service path.
        /// </summary>
        private readonly IBackendDbService _backendDbService;
        /// <summary>
        /// Kept so the request timeout is read at send time; the base URL, by contrast, is taken
        /// once in the constructor.
        /// </summary>
        private readonly ISettings _settings;

        /// <summary>
        /// The service URL is read from settings.Global() once, here, and passed to the base class
        /// as a string.
        /// </summary>
        public OdoService(IApiClientLogger log, ISettings settings, IAuthorizationProvider authenticationProvider,
            IBackendDbService backendDbService, LocalizationResourceManager localizationResourceManager, ILoggerProxy logger)
            : base(log, settings.Global().OdoServiceUrl, authenticationProvider, localizationResourceManager, logger)
        {
            _backendDbService = backendDbService;
            _settings = settings;
        }

        /// <summary>
        /// Works like the other list getters. Passing true sends the stored token for this path and
        /// updates it on success. The default false fetches without a token and leaves the stored
        /// token alone.
        /// </summary>
        public async Task<ServiceResponse<IList<ConstructionSite>>> GetConstructionSitesAsync(
            bool withLastModifiedToken = false)
        {
            return await ExecuteRequest<ConstructionSite>(OdoServiceMethods.ConstructionSites, withLastModifiedToken);
        }

        public async Task<ServiceResponse<IList<EChargingStation>>> GetEChargingStationsAsync(
            bool withLastModifiedToken = false)
        {
            return await ExecuteRequest<EChargingStation>(OdoServiceMethods.EChargingStations, withLastModifiedToken);
        }

        public async Task<ServiceResponse<IList<Junction>>> GetJunctionsAsync(bool withLastModifiedToken = false)
        {
            return await ExecuteRequest<Junction>(OdoServiceMethods.Junctions, withLastModifiedToken);
        }

        public async Task<ServiceResponse<IList<News>>> GetNewsAsync(bool withLastModifiedToken = false)
        {
            return await ExecuteRequest<News>(OdoServiceMethods.News, withLastModifiedToken);
        }

        public async Task<ServiceResponse<IList<ParkAndDrive>>> GetParkAndRideAsync(bool withLastModifiedToken = false)
        {
            return await ExecuteRequest<ParkAndDrive>(OdoServiceMethods.ParkAndRide, withLastModifiedToken);
        }

        public async Task<ServiceResponse<IList<Parking>>> GetParkingInfoAsync(bool withLastModifiedToken = false)
        {
            return await ExecuteRequest<Parking>(OdoServiceMethods.Parking, withLastModifiedToken);
        }

        public async Task<ServiceResponse<IList<PointOfSale>>> GetPointsOfSaleAsync(bool withLastModifiedToken = false)
        {
            return await ExecuteRequest<PointOfSale>(OdoServiceMethods.PointsOfSale, withLastModifiedToken);
        }

        /// <summary>
        /// Never uses the last-modified token; the lookup goes by push id or route id, chosen by
        /// GetParametersForPushDefinitions.
        /// </summary>
        public async Task<ServiceResponse<IList<PushDefinitionRead>>>
            GetPushDefinitionsAsync(string pushId, string? routeId = null)
        {
            var parameters = GetParametersForPushDefinitions(pushId, routeId);

            return await ExecuteRequest<PushDefinitionRead>(OdoServiceMethods.PushDefinitions, false, parameters);
        }

        public async Task<ServiceResponse<IList<HighwayPushDefinition>>> GetPushDefinitionsForHighwaysAsync(
            string pushId, string? routeId = null)
        {
            var parameters = GetParametersForPushDefinitions(pushId, routeId);

            return await ExecuteRequest<HighwayPushDefinition>(OdoServiceMethods.HighwaysPushDefinitionsNew, false, parameters);
        }

        public async Task<ServiceResponse<IList<Road>>> GetRoadsAsync(bool withLastModifiedToken = false)
        {
            return await ExecuteRequest<Road>(OdoServiceMethods.Roads, withLastModifiedToken);
        }

        public async Task<ServiceResponse<IList<Traffic>>> GetTrafficAsync(bool withLastModifiedToken = false)
        {
            return await ExecuteRequest<Traffic>(OdoServiceMethods.TrafficMessages, withLastModifiedToken);
        }

        public async Task<ServiceResponse<IList<TrafficInformation>>> GetTrafficInformationAsync(
            bool withLastModifiedToken = false)
        {
            return await ExecuteRequest<TrafficInformation>(OdoServiceMethods.TrafficInformation,
                withLastModifiedToken);
        }

        public async Task<ServiceResponse<IList<TravelTime>>> GetTravelTimesAsync(bool withLastModifiedToken = false)
        {
            return await ExecuteRequest<TravelTime>(OdoServiceMethods.TravelTimes, withLastModifiedToken);
        }

        public async Task<ServiceResponse<IList<TruckParkingInfo>>> GetTruckParkingInfoAsync(
            bool withLastModifiedToken = false)
        {
            return await ExecuteRequest<TruckParkingInfo>(OdoServiceMethods.TruckParkingInfo, withLastModifiedToken);
        }

        public async Task<ServiceResponse<IList<VInfo>>> GetVInfoTileAsync(bool withLastModifiedToken = false)
        {
            return await ExecuteRequest<VInfo>(OdoServiceMethods.VInfo, withLastModifiedToken);
        }

        public async Task<ServiceResponse<IList<WebCam>>> GetWebCamsAsync(bool withLastModifiedToken = false)
        {
            return await ExecuteRequest<WebCam>(OdoServiceMethods.WebCams, withLastModifiedToken);
        }

        /// <summary>
        /// Builds a single query pair named parameter, and a non-blank routeId replaces the push id
        /// entirely. For example, pushId "p1" with routeId null gives the pair (parameter,
        /// "push_id=p1"). With routeId "r7" it gives (parameter, "route_id=r7"), and p1 is not sent
        /// at all.
        /// </summary>
        private KeyValuePair<string, string>[] GetParametersForPushDefinitions(string pushId, string? routeId)
        {
            if (string.IsNullOrWhiteSpace(routeId))
                return new[] { new KeyValuePair<string, string>("parameter", "push_id=" + pushId) };

            return new[] { new KeyValuePair<string, string>("parameter", "route_id=" + routeId) };
        }

        /// <summary>
        /// Shared worker for every getter. It returns null only when the base class gives no
        /// response; otherwise it returns the response whatever its status. Callers must therefore
        /// check for null first and then check IsSuccess.
        /// </summary>
        private async Task<ServiceResponse<IList<T>>> ExecuteRequest<T>(string serviceMethod,
            bool withLastModifiedToken, params KeyValuePair<string, string>[] param)
        {
            // A null or empty path is rejected before any database or network access happens.
            if (string.IsNullOrEmpty(serviceMethod))
            {
                throw new ArgumentException(nameof(serviceMethod));
            }

            var requestQuery = new RequestQuery(GetLanguageCode().ToLower());

            if (withLastModifiedToken)
            {
                // The stored token is keyed by the service method path, so each endpoint keeps bridator
                // own token.
                var entity = await _backendDbService.GetLastModificationTokenAsync(serviceMethod);
                // On a first call, or after an empty token was stored, nothing is added and the
                // request goes out without lastModified.
                if (!string.IsNullOrEmpty(entity?.Token))
                {
                    requestQuery.AddParameter("lastModified", entity.Token);
                }
            }

            // Extra pairs are appended after lastModified. The null check only matters if a caller
            // passes null explicitly, since params otherwise yields an empty array.
            param?.ForEach(keyValuePair => requestQuery.AddParameter(keyValuePair.Key, keyValuePair.Value));

            // The path and the query string are joined with a literal question mark, so
            // serviceMethod must not already contain one.
            var request = await CreateRequestAsync(serviceMethod + "?" + requestQuery.QueryString, "GET");

            // The timeout is read from settings on every call, so a changed
            // DefaultHttpRequestTimeout applies from the next request on.
            request.Timeout = _settings.Global().DefaultHttpRequestTimeout;
            request.ContentType = "application/json";
            request.Accept = "application/json";

            var result = await GetResponseAsync<IList<T>>(request);
            // A null from GetResponseAsync is logged and passed on as null, and no token is saved.
            if (result == null)
            {
                _logger.Error("The {0}:{1} returns null reference", "GetResponseAsync", "Get");
                return null;
            }

            if (result.IsSuccess)
            {
                // The token is saved under the same path key used to read it, and only on success
                // with the flag set; a failed call keeps the old token.
                if (withLastModifiedToken)
                {
                    await _backendDbService.AddOrUpdateLastModificationTokenAsync(serviceMethod,
                        result.TimestampToken);
                }
            }
            else
            {
                switch (result.StatusCode)
                {
                    // NotModified returns at once: nothing is logged and the stored token stays as
                    // it was.
                    case HttpStatusCode.NotModified:
                    {
                        return result;
                    }
                    // Under status Unused, only an exception of exactly type WebException with
                    // NameResolutionFailure becomes a warning and returns early. A subclass of
                    // WebException, or any other exception here, falls through to the error log.
                    case HttpStatusCode.Unused:
                    {
                        if (result.Exception?.GetType() == typeof(WebException) &&
                            ((WebException)result.Exception).Status == WebExceptionStatus.NameResolutionFailure)
                        {
                            _logger.Warn("DNS Server not reachable. StatusCode = {0}. WebExceptionStatus = {1}",
                                result.StatusCode, ((WebException)result.Exception).Status);
                            return result;
                        }

                        _logger.Error("Error StatusCode = {0}", result.StatusCode);

                        break;
                    }
                    default:
                    {
                        _logger.Error("Error StatusCode = {0}", result.StatusCode);

                        break;
                    }
                }
            }

            // Reached on success and after the cases that break out of the switch. Any attached
            // exception is logged with its message, even on a successful response.
            if (result.Exception != null)
            {
                _logger.Error(result.Exception.Message, result.Exception);
            }

            return result;
        }
    }
}
