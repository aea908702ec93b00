/*
 * Wraps the CiVi backend: each async call builds a request for one service method through the base
 * class, optionally adds the auth token and a JSON body, and returns the deserialized
 * ServiceResponse. The base URL is read from the global settings at construction, and every
 * request this class sends goes through GetCiviResponseAsync, which also applies the configured
 * timeout. Read calls and logout use GET, while the Set calls POST a collection. Two methods only
 * build URLs as strings and send nothing.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.CiVi.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.BackendServices;
using Newtonsoft.Json;
using Xamarin.CommunityToolkit.Helpers;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.CiVi
{
    public class CiviService : UnterwegsServiceBase, ICiviService
    {
        private readonly ISettings _settings;

        /// <summary>
        /// The CiVi URL is read once here from the global settings and handed to the base class;
        /// the third base argument is passed as null.
        /// </summary>
        public CiviService(IApiClientLogger log, ISettings settings, LocalizationResourceManager localizationResourceManager, ILoggerProxy loggerProxy)
            : base(log, settings.Global().CiViServiceUrl, null, localizationResourceManager, loggerProxy)
        {
            _settings = settings;
        }

        public async Task<ServiceResponse<IEnumerable<Destination>>> GetDestinationsAsync(string authToken)
        {
            return await GetCiviResponseAsync<IEnumerable<Destination>>(CiViServiceMethods.GetDestinations, "GET", authToken);
        }

        public async Task<ServiceResponse<IEnumerable<FavoriteWebcam>>> GetFavoriteWebcamsAsync(string authToken)
        {
            return await GetCiviResponseAsync<IEnumerable<FavoriteWebcam>>(CiViServiceMethods.GetFavorites, "GET", authToken);
        }

        public async Task<ServiceResponse<string>> GetLoginStatusAsync(string authToken)
        {
            return await GetCiviResponseAsync<string>(CiViServiceMethods.GetLoginStatus, "GET", authToken);
        }

        /// <summary>
        /// Returns a URL string only; its query carries the current language code and
        /// forwardTo=favorites.
        /// </summary>
        public string GetLoginUrl()
        {
            return GetServiceUrl(CiViServiceMethods.Login + $"?language={GetLanguageCode()}&disableAutoRedirect=False&forwardTo=favorites&fenrevoApp=false");
        }

        /// <summary>
        /// Builds the logout URL without calling it; compared with LogoutAsync, the query adds the
        /// language code, disableAutoRedirect=false and startLoginFlowAfterLogout=true.
        /// </summary>
        public string GetLogoutWithLoginRedirectUrl()
        {
            return GetServiceUrl(CiViServiceMethods.Logout +
                                 $"?language={GetLanguageCode()}&disableAutoRedirect=false&fenrevoApp=false&startLoginFlowAfterLogout=true");
        }

        public async Task<ServiceResponse<IEnumerable<Route>>> GetRoutesAsync(string authToken)
        {
            return await GetCiviResponseAsync<IEnumerable<Route>>(CiViServiceMethods.GetRoutes, "GET", authToken);
        }

        public async Task<ServiceResponse<object>> LogoutAsync(string authToken)
        {
            return await GetCiviResponseAsync<object>(CiViServiceMethods.Logout + "?fenrevoApp=false", "GET", authToken);
        }

        /// <summary>
        /// The collection becomes the JSON body of a POST; a null collection would skip the body
        /// entirely because of the null check in GetCiviResponseAsync.
        /// </summary>
        public async Task<ServiceResponse<LoginResponse>> SetDestinationsAsync(string authToken, IEnumerable<Destination> routes)
        {
            return await GetCiviResponseAsync<LoginResponse>(CiViServiceMethods.SetDestinations, "POST", authToken, routes);
        }

        public async Task<ServiceResponse<LoginResponse>> SetFavoriteWebcamsAsync(string authToken, IEnumerable<FavoriteWebcam> webcams)
        {
            return await GetCiviResponseAsync<LoginResponse>(CiViServiceMethods.SetFavorites, "POST", authToken, webcams);
        }

        public async Task<ServiceResponse<LoginResponse>> SetRoutesAsync(string authToken, IEnumerable<Route> routes)
        {
            return await GetCiviResponseAsync<LoginResponse>(CiViServiceMethods.SetRoutes, "POST", authToken, routes);
        }

        /// <summary>
        /// Shared path for every CiVi call. Any exception from building, sending or reading the
        /// request is logged and turned into a null result, so callers get null rather than a
        /// ServiceResponse on failure and must check for it.
        /// </summary>
        private async Task<ServiceResponse<T>> GetCiviResponseAsync<T>(string serviceMethod, string requestMethod, string authToken = null, object jsonRequest = null)
        {
            try
            {
                HttpWebRequest request = await CreateRequestAsync(serviceMethod, requestMethod);

                request.Timeout = _settings.Global().DefaultHttpRequestTimeout;

                // The token goes into the Authorization header exactly as given, with no scheme
                // prefix added here; a null token sends no header.
                if (authToken != null)
                {
                    request.Headers[HttpRequestHeader.Authorization] = authToken;
                }

                if (jsonRequest != null)
                {
                    SetJsonRequest(request, jsonRequest);
                }

                return await GetResponseAsync<T>(request);
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
                return null;
            }
        }
    }
}
