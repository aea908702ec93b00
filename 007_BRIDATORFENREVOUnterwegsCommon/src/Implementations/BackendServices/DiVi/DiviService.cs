/*
 * Client for the mobile account API at the configured DiVi URL: it fetches sign-in and sign-out
 * URLs, trades an authorize code or long-time token for a session, logs out, lists sold products
 * and requests a wallet download token. Each method builds its path from DiViServiceMethods and
 * the current language code; all but GetLoginUrlAsync funnel through GetDiviResponseAsync, which
 * applies timeout, optional Authorization header and JSON body, and turns any failure into a
 * logged null.
 */
using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using System;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Helpers;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi
{
    public class DiviService : UnterwegsServiceBase, IDiviService
    {
        private readonly ISettings _settings;

        /// <summary>
        /// Null goes where OdinService passes an IAuthorizationProvider; tokens reach requests here
        /// only through the authToken argument.
        /// </summary>
        public DiviService(IApiClientLogger log,
            ISettings settings,
            LocalizationResourceManager localizationResourceManager,
            ILoggerProxy loggerProxy)
            : base(log, settings.Global().DiViServiceUrl, null, localizationResourceManager, loggerProxy)
        {
            _settings = settings;
        }

        public async Task<ServiceResponse<GetLoginUrlResponse>> GetLoginUrlAsync()
        {
            // Bypasses GetDiviResponseAsync, so exceptions reach the caller instead of becoming
            // null; with language code "de" the path is
            // "api/mobile/v17/getCiamLoginUrl?language=de&disableAutoRedirect=False&fenrevoApp=false".
            var request = await CreateRequestAsync($"{DiViServiceMethods.GetLoginUrl}?language={GetLanguageCode()}&disableAutoRedirect=False&fenrevoApp=false", RequestMethod.GET);
            request.Timeout = _settings.Global().DefaultHttpRequestTimeout;
            var result = await GetResponseAsync<GetLoginUrlResponse>(request);

            return result;
        }

        public async Task<ServiceResponse<GetLogoutUrlResponse>> GetLogoutUrlAsync(string authToken)
        {
            // Same query flags as the login URL, plus the session token as Authorization header.
            return await GetDiviResponseAsync<GetLogoutUrlResponse>(
                $"{DiViServiceMethods.GetLogoutUrl}?language={GetLanguageCode()}&disableAutoRedirect=False&fenrevoApp=false",
                RequestMethod.GET,
                authToken);
        }

        public async Task<ServiceResponse<GetSoldProductsResponse>> GetSoldProductsAsync(string customerId, string authToken)
        {
            return await GetDiviResponseAsync<GetSoldProductsResponse>($"{DiViServiceMethods.GetSoldProducts}?language={GetLanguageCode()}&customerId={customerId}", RequestMethod.GET, authToken);
        }

        public async Task<ServiceResponse<WalletTicketDownloadResponse>> GetWalletTicketDownloadAsync(
            string customerId, string ticketId, string authToken)
        {
            var jsonRequest = new WalletTicketDownloadRequest { Language = GetLanguageCode(), CustomerId = customerId, TicketId = ticketId };
            return await GetDiviResponseAsync<WalletTicketDownloadResponse>(DiViServiceMethods.WalletTicketDownload, RequestMethod.POST, authToken, jsonRequest);
        }

        public async Task<ServiceResponse<LoginResponse>> LoginAsync(string authorizeCode)
        {
            var jsonRequest = new LoginRequest
            {
                Language = GetLanguageCode(),
                CiamAuthorizeCode = authorizeCode,
                CreateLongTimeToken = true
            };

            // No header: the authorize code is the credential, and CreateLongTimeToken asks for
            // the long-time token that LoginLongTimeTokenAsync later takes with the customer id.
            return await GetDiviResponseAsync<LoginResponse>(DiViServiceMethods.Login, RequestMethod.POST, null, jsonRequest);
        }

        public async Task<ServiceResponse<LongTimeLoginResponse>> LoginLongTimeTokenAsync(string customerId, string longTimeToken)
        {
            var jsonRequest = new LongTimeLoginRequest
            {
                Language = GetLanguageCode(),
                CustomerId = customerId,
                LongTimeToken = longTimeToken
            };

            // Also headerless; customer id and long-time token in the body serve as credentials.
            return await GetDiviResponseAsync<LongTimeLoginResponse>(DiViServiceMethods.LoginLongTimeToken, RequestMethod.POST, null, jsonRequest);
        }

        public async Task<ServiceResponse<BaseDiviResponse>> LogoutAsync(string longTimeToken,
            string authToken)
        {
            var jsonRequest = new LogoutRequest
            {
                Language = GetLanguageCode(),
                LongTimeToken = longTimeToken
            };

            // Needs both tokens: long-time token in the body, session token in the header.
            return await GetDiviResponseAsync<BaseDiviResponse>(DiViServiceMethods.Logout, RequestMethod.POST, authToken, jsonRequest);
        }

        /// <summary>
        /// The request must exist before timeout, header and body are set. A null authToken skips
        /// the header while an empty string still writes one, stored as given with no scheme
        /// prefix. Any exception is logged and becomes null, so callers check for null besides the
        /// ServiceResponse.
        /// </summary>
        private async Task<ServiceResponse<T>> GetDiviResponseAsync<T>(string serviceMethod, string requestMethod, string authToken = null, object jsonRequest = null)
        {
            try
            {
                var request = await CreateRequestAsync(serviceMethod, requestMethod);
                request.Timeout = _settings.Global().DefaultHttpRequestTimeout;

                if (authToken != null)
                {
                    request.Headers[System.Net.HttpRequestHeader.Authorization] = authToken;
                }

                if (jsonRequest != null)
                {
                    SetJsonRequest(request, jsonRequest);
                }

                return await GetResponseAsync<T>(request);
            }
            catch (Exception exception)
            {
                _logger.Error(exception.Message, exception);
                return null;
            }
        }
    }
}
