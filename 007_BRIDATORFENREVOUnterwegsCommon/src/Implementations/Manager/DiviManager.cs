/*
 * Keeps a DiVi login session in secure storage and uses it to fetch sold products and wallet
 * ticket downloads. A browser login trades a mobile token for a customer ID, a long-time token and
 * a session ID. Before each data call, the session is renewed with the long-time token. Every
 * service reply goes through IsValidDiviResponseAsync, which throws DiViUnavailableException on
 * 401 and clears the stored login for error codes 1 and 9999. Logout and most failure paths call
 * RemoveLoginData, and changes in login state are announced by firing LoginDiviChanged.
 */
using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Exceptions;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager
{
    public class DiviManager : IDiviManager
    {
        /// <summary>
        /// The storage key constants each hold their own name as text. A non-empty value under the
        /// customer ID key is the only thing IsUserLoggedInAsync treats as being logged in.
        /// </summary>
        private const string DiviCustomerId = nameof(DiviCustomerId);

        private const string DiviLongToken = nameof(DiviLongToken);

        private const string DiviSessionId = nameof(DiviSessionId);

        /// <summary>
        /// Holds the last wallet download token so ValidateWalletTokenAsync can reject a repeated
        /// one; RemoveLoginData does not remove it, so it outlives logout.
        /// </summary>
        private const string WalletFileToken = nameof(WalletFileToken);

        private readonly IApplicationStateManager _applicationStateManager;

        private readonly IDiviService _diviService;

        private readonly ILoggerProxy _loggerProxy;

        private readonly ISecureStorage _secureStorage;

        /// <summary>
        /// Initial count 1: only one of GetSoldProductsAsync and GetWalletTicketDownloadAsync runs
        /// at a time, so one call's session refresh and storage reads cannot interleave with the
        /// other's. The login and logout methods do not take it.
        /// </summary>
        private readonly SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1);

        private readonly IUserInfoService _userInfoService;

        private readonly IWebAuthenticator _webAuthenticator;


        public DiviManager(
            IDiviService diviService,
            ILoggerProxy loggerProxy,
            ISecureStorage secureStorage,
            IWebAuthenticator webAuthenticator,
            IUserInfoService userInfoService,
            IApplicationStateManager applicationStateManager)
        {
            _diviService = diviService;
            _loggerProxy = loggerProxy;
            _secureStorage = secureStorage;
            _webAuthenticator = webAuthenticator;
            _userInfoService = userInfoService;
            _applicationStateManager = applicationStateManager;
        }


        public async Task<IEnumerable<ProductModel>> GetSoldProductsAsync()
        {
            try
            {
                // The finally block releases the semaphore on every exit, including the early null
                // return for a user who is not logged in.
                await _semaphoreSlim.WaitAsync();

                if (!await IsUserLoggedInAsync())
                {
                    return null;
                }


                // Runs before the storage reads below, so the service call gets the session ID
                // this refresh just stored. A reply that is a transport success but carries a DiVi
                // error code returns from here quietly, and the current stored values are read.
                await LoginLongTimeTokenAsync();

                ServiceResponse<GetSoldProductsResponse> response = await _diviService.GetSoldProductsAsync(
                    await _secureStorage.GetAsync(DiviCustomerId),
                    await _secureStorage.GetAsync(DiviSessionId));
                if (IsValidDiviResponseAsync(response))
                {
                    // Select is lazy: conversion and the local-time step run when the caller
                    // enumerates the result, after the semaphore has been released. Concat puts
                    // sold products ahead of post-pay configurations.
                    IEnumerable<ProductModel> postPayConfigModels = response.Data.PostPayConfigurations.Select(x =>
                        x.Convert());
                    IEnumerable<ProductModel> soldProductModels = response.Data.SoldProducts.Select(x => x.Convert())
                        .Cast<ProductModel>();

                    return soldProductModels.Concat(postPayConfigModels)
                        .Select(ConvertProductDateTimesToLocalDateTime);
                }


                // A failed reply carrying a WebException is rethrown to the caller; any other
                // invalid reply ends in the null return below.
                if (response.Exception is WebException) throw response.Exception;
            }
            catch (WebException)
            {
                // WebException, DiViLoginException and DiViUnavailableException reach the caller
                // unchanged. Any other exception is logged and the method returns null.
                throw;
            }
            catch (DiViLoginException)
            {
                throw;
            }
            catch (DiViUnavailableException)
            {
                throw;
            }
            catch (Exception exception)
            {
                _loggerProxy.Error(exception.Message, exception);
            }
            finally
            {
                _semaphoreSlim.Release();
            }

            return null;
        }

        public async Task<WalletTicketDownloadResponse> GetWalletTicketDownloadAsync(string ticketId)
        {
            try
            {
                await _semaphoreSlim.WaitAsync();

                if (!await IsUserLoggedInAsync())
                {
                    return null;
                }

                await LoginLongTimeTokenAsync();
                var authToken = await _secureStorage.GetAsync(DiviSessionId);
                var diviCustomerId = await _secureStorage.GetAsync(DiviCustomerId);
                _loggerProxy.Debug("[DiVi] Customer ID: {0}", diviCustomerId);

                var response = await _diviService.GetWalletTicketDownloadAsync(diviCustomerId, ticketId, authToken);
                // Runs before the reply is validated. A token equal to the previously stored one
                // throws InvalidTokenException, which the general catch logs, so the caller gets
                // null. The new token is stored even in that case.
                await ValidateWalletTokenAsync(response.Data.Token);

                if (IsValidDiviResponseAsync(response)) return response.Data;

                if (response.Exception is WebException) throw response.Exception;
            }
            catch (WebException)
            {
                throw;
            }
            catch (DiViLoginException)
            {
                throw;
            }
            catch (DiViUnavailableException)
            {
                throw;
            }
            catch (Exception exception)
            {
                _loggerProxy.Error(exception.Message, exception);
            }
            finally
            {
                _semaphoreSlim.Release();
            }

            return null;
        }

        /// <summary>
        /// Only reads local storage and never contacts DiVi. A storage error is logged and counts
        /// as logged out.
        /// </summary>
        public async Task<bool> IsUserLoggedInAsync()
        {
            try
            {
                return !string.IsNullOrEmpty(await _secureStorage.GetAsync(DiviCustomerId));
            }
            catch (Exception exception)
            {
                _loggerProxy.Error(exception.Message, exception);
            }

            return false;
        }

        public async Task<bool> LoginThroughBrowserAsync(Func<Task> actionAfterSuccessfullyLogin = null)
        {
            try
            {
                var response = await _diviService.GetLoginUrlAsync();
                if (IsValidDiviResponseAsync(response))
                {
                    var redirectUrl = await _webAuthenticator.AuthenticateAsync(
                        new Uri(response.Data.LoginUrl),
                        new Uri("unterwegs://"));

                    if (!redirectUrl.Properties.TryGetValue("mobileToken", out var mobileToken))
                    {
                        _loggerProxy.Error("DIVI login failed, did not found the mobileToken in the redirect", null);
                        return false;
                    }

                    var result = await LoginAsync(mobileToken);

                    if (result)
                    {
                        // The flag is set and the caller's callback is awaited before
                        // LoginDiviChanged fires, so handlers of the trigger see the updated
                        // state.
                        _userInfoService.IsLoggedToDivi = true;

                        // execute also an action after the login for actualizing internally the UI
                        if (actionAfterSuccessfullyLogin != null)
                        {
                            await actionAfterSuccessfullyLogin.Invoke();
                        }

                        _applicationStateManager.Fire(ApplicationStateTrigger.LoginDiviChanged);
                    }


                    return result;
                }

                // Reached only when the login URL reply is invalid. A DiViLoginException thrown
                // here, or by LoginAsync, has no dedicated catch in this method, so the general
                // catch clears login data and the result is false rather than an exception.
                VerifyLoginResponse(response);
            }
            catch (WebException)
            {
                throw;
            }
            catch (DiViUnavailableException)
            {
                throw;
            }
            catch (Exception exception)
            {
                RemoveLoginData();
                _loggerProxy.Error(exception.Message, exception);
            }

            return false;
        }

        public async Task<bool> LogoutThroughBrowserAsync()
        {
            try
            {
                // Being already logged out counts as success, and no service call is made.
                if (!await IsUserLoggedInAsync())
                {
                    return true;
                }


                var logoutUrlResponse = await _diviService.GetLogoutUrlAsync(
                    await _secureStorage.GetAsync(DiviSessionId));
                // The browser logout step runs only when the reply succeeded, its Data is present
                // with error code 0, CiamLogoutRequired is set and a logout URL is given.
                if (logoutUrlResponse is { IsSuccess: true } && logoutUrlResponse.Data is { ErrorCode: 0 } &&
                    logoutUrlResponse.Data.CiamLogoutRequired &&
                    !string.IsNullOrEmpty(logoutUrlResponse.Data.LogoutUrl))
                {
                    var redirectUrl = await WebAuthenticator.AuthenticateAsync(
                        new Uri(logoutUrlResponse.Data.LogoutUrl),
                        new Uri("unterwegs://"));

                    // An isError value of "1" in the redirect is only logged; the DiVi logout
                    // below still runs.
                    if (redirectUrl.Properties.ContainsKey("isError") && redirectUrl.Properties["isError"] == "1")
                        _loggerProxy.Error("DIVI logout failed, CIAM returned an error", null);
                }


                // Sends the stored long-time token and session ID. The reply is checked only after
                // the trigger fires, so app state changes even when the logout call fails.
                var response = await _diviService.LogoutAsync(await _secureStorage.GetAsync(DiviLongToken),
                    await _secureStorage.GetAsync(DiviSessionId));

                // the state in the app must change immediately and not when LogOut is invoked.
                _applicationStateManager.Fire(ApplicationStateTrigger.LoginDiviChanged);

                return IsValidDiviResponseAsync(response);
            }
            catch (Exception exception)
            {
                _loggerProxy.Error(exception.Message, exception);
            }
            finally
            {
                // Clears the stored session on every path, so the user is logged out locally even
                // when the DiVi logout fails or throws.
                RemoveLoginData();
            }

            return false;
        }

        /// <summary>
        /// Changes the given instance in place and returns it. With ToLocalTime, a UTC value of
        /// 10:00 becomes 12:00 on a device at UTC+2. Nullable dates that are null stay null, and
        /// products of any other type pass through unchanged.
        /// </summary>
        private ProductModel ConvertProductDateTimesToLocalDateTime(ProductModel product)
        {
            if (product is PostPayConfigModel postPayConfigModel)
            {
                postPayConfigModel.CreatedDate = postPayConfigModel.CreatedDate.ToLocalTime();
                postPayConfigModel.ModifiedDate = postPayConfigModel.ModifiedDate.ToLocalTime();

                postPayConfigModel.LastActivationDateUtc = postPayConfigModel.LastActivationDateUtc?.ToLocalTime();
                postPayConfigModel.PaymentProfileExpirationDateUtc = postPayConfigModel.PaymentProfileExpirationDateUtc?.ToLocalTime();

                return postPayConfigModel;
            }

            if (product is SoldProductModel soldProductModel)
            {
                soldProductModel.OrderDate = soldProductModel.OrderDate?.ToLocalTime();
                soldProductModel.ValidFrom = soldProductModel.ValidFrom?.ToLocalTime();
                soldProductModel.ValidTo = soldProductModel.ValidTo?.ToLocalTime();
                return soldProductModel;
            }

            return product;
        }

        /// <summary>
        /// Runs synchronously and checks in this order: a null reply gives false, a 401 throws, a
        /// transport failure gives false, error codes 1 and 9999 clear login data, and any other
        /// positive code gives false.
        /// </summary>
        private bool IsValidDiviResponseAsync<T>(ServiceResponse<T> response)
            where T : BaseDiviResponse
        {
            if (response == null)
            {
                return false;
            }

            // A 401 is checked before IsSuccess and is raised as DiViUnavailableException instead
            // of returning false, so callers that rethrow this exception pass it on.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                _loggerProxy.Error(
                    $"failed to communicate with DiVi, service is currently unavailable and returned status code {response.StatusCode}", null);
                throw new DiViUnavailableException();
            }

            if (!response.IsSuccess)
            {
                _loggerProxy.Error(
                    $"failed to communicate with DiVi, http status code is {response.StatusCode}, exception message is '{response.Exception?.Message}'",
                    response.Exception);
                return false;
            }

            // special case for client not associated (logged out)
            if (response.Data?.ErrorCode == 1 || response.Data?.ErrorCode == 9999)
            {
                // Clearing the customer ID here makes IsUserLoggedInAsync report false afterwards.
                // Other positive codes, handled below, only log.
                RemoveLoginData();
                _loggerProxy.Error(
                    $"failed to communicate with DiVi, service returned error code '{response.Data?.ErrorCode}' and error message '{response.Data?.ErrorMessage}'", null);
                return false;
            }

            // A lifted comparison: null Data gives null, which is not greater than 0, so a
            // successful reply without Data counts as valid, as do zero and negative codes.
            if (response.Data?.ErrorCode > 0)
            {
                _loggerProxy.Error(
                    $"failed to communicate with DiVi, service returned error code '{response.Data?.ErrorCode}' and error message '{response.Data?.ErrorMessage}'", null);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The three session values are written only for a valid reply. A DiVi error code with a
        /// successful transport leaves storage as it was and returns false.
        /// </summary>
        private async Task<bool> LoginAsync(string ciamToken)
        {
            try
            {
                var response = await _diviService.LoginAsync(ciamToken);
                if (IsValidDiviResponseAsync(response))
                {
                    await _secureStorage.SetAsync(DiviCustomerId, response.Data.CustomerId);
                    await _secureStorage.SetAsync(DiviLongToken, response.Data.LongTimeToken);
                    await _secureStorage.SetAsync(DiviSessionId, response.Data.SessionId);
                    return true;
                }


                VerifyLoginResponse(response);
            }
            catch (WebException)
            {
                throw;
            }
            catch (DiViLoginException)
            {
                throw;
            }
            catch (DiViUnavailableException)
            {
                throw;
            }
            catch (Exception exception)
            {
                RemoveLoginData();
                _loggerProxy.Error(exception.Message, exception);
            }

            return false;
        }

        /// <summary>
        /// Trades the stored long-time token for a new long-time token and session ID. The customer
        /// ID is kept.
        /// </summary>
        private async Task LoginLongTimeTokenAsync()
        {
            try
            {
                var response = await _diviService.LoginLongTimeTokenAsync(await _secureStorage.GetAsync(DiviCustomerId),
                    await _secureStorage.GetAsync(DiviLongToken));

                if (IsValidDiviResponseAsync(response))
                {
                    await _secureStorage.SetAsync(DiviLongToken, response.Data.LongTimeToken);
                    await _secureStorage.SetAsync(DiviSessionId, response.Data.SessionId);

                    // Fires LoginDiviChanged only when the flag was false, so a routine refresh
                    // does not announce a state change again.
                    if (!_userInfoService.IsLoggedToDivi)
                    {
                        _userInfoService.IsLoggedToDivi = true;
                        _applicationStateManager.Fire(ApplicationStateTrigger.LoginDiviChanged);
                    }

                    return;
                }

                VerifyLoginResponse(response);
            }
            catch (WebException)
            {
                throw;
            }
            catch (DiViLoginException)
            {
                throw;
            }
            catch (DiViUnavailableException)
            {
                throw;
            }
            catch (Exception exception)
            {
                // Any unexpected exception wipes the stored login, so later calls see the user as
                // logged out.
                RemoveLoginData();

                _loggerProxy.Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// Removes only the three session keys and the flag; the wallet token key stays.
        /// </summary>
        private void RemoveLoginData()
        {
            _userInfoService.IsLoggedToDivi = false;
            _secureStorage.Remove(DiviLongToken);
            _secureStorage.Remove(DiviCustomerId);
            _secureStorage.Remove(DiviSessionId);
        }

        private async Task ValidateWalletTokenAsync(string token)
        {
            var oldToken = await _secureStorage.GetAsync(WalletFileToken);
            await _secureStorage.SetAsync(WalletFileToken, token);

            // A null old token, as on the first download, yields false through ?? and passes.
            // Example: with "abc" stored, a new token "abc" throws, while "abd" is stored and
            // returns normally.
            if (oldToken?.Equals(token) ?? false)
            {
                var diviCustomerId = await _secureStorage.GetAsync(DiviCustomerId);
                throw new InvalidTokenException(
                    $"The same token cannot be used for downloading a wallet file.\n" +
                    $"Client ID: {diviCustomerId}\n" +
                    $"Token: {token}");
            }
        }

        /// <summary>
        /// A successful transport with a DiVi error code returns quietly here, so the caller falls
        /// through to bridator own default result.
        /// </summary>
        private void VerifyLoginResponse<T>(ServiceResponse<T> response)
        {
            if (response.IsSuccess) return;

            // A failed transport that carries a WebException is rethrown as it is; any other
            // transport failure clears login data and raises DiViLoginException.
            if (response.Exception is WebException) throw response.Exception;

            RemoveLoginData();
            throw new DiViLoginException();
        }
    }
}
