/*
 * Manages the user's CiVi backend session and keeps local destinations, routes and favorite
 * webcams in step with that backend. A browser login yields a mobile token, which is kept in
 * secure storage; IsUserLoggedInAsync tests only whether that token is non-empty, and every
 * backend call sends it with a "MobileApi " prefix. The Set methods push local data up, while the
 * Sync methods merge backend data into the local databases. Destinations are synced before routes
 * because backend routes are resolved against local destinations by ExternalId. Public methods log
 * failures and return false, an empty result or an abandoned sync instead of throwing.
 */
using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.CiVi.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms.Internals;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager
{
    public class CiviManager : ICiviManager
    {
        #region Fields

        /// <summary>
        /// Secure-storage key for the mobile token; a non-empty value under this key is what counts
        /// as being logged in.
        /// </summary>
        private const string CiviToken = "CiviToken";

        private readonly IApplicationStateManager _applicationStateManager;
        private readonly ICiviService _civiService;
        private readonly IDestinationDbService _destinationDbService;
        private readonly ILoggerProxy _loggerProxy;
        private readonly IRouteDbService _routeDbService;
        private readonly ISecureStorage _secureStorage;
        private readonly ISettings _settings;
        private readonly IUserInfoService _userInfoService;
        private readonly IWebAuthenticator _webAuthenticator;
        /// <summary>
        /// Single-slot gate that serializes SyncDestinationsWithBackendAsync runs, so two merges
        /// cannot add and remove rows at the same time; route sync does not take it itself.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        #endregion Fields

        #region Constructors

        public CiviManager(ICiviService civiService, ILoggerProxy loggerProxy, ISecureStorage secureStorage, IWebAuthenticator webAuthenticator, IUserInfoService userInfoService, IDestinationDbService destinationDbService, IRouteDbService routeDbService, ISettings settings, IApplicationStateManager applicationStateManager)
        {
            _civiService = civiService;
            _loggerProxy = loggerProxy;
            _secureStorage = secureStorage;
            _webAuthenticator = webAuthenticator;
            _userInfoService = userInfoService;
            _destinationDbService = destinationDbService;
            _routeDbService = routeDbService;
            _settings = settings;
            _applicationStateManager = applicationStateManager;
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Raised only by LoginThroughBrowserAsync once a mobileToken was received, carrying
        /// whether the backend confirmed the login; it is not raised when the token is missing or
        /// an exception occurs.
        /// </summary>
        public event EventHandler<bool> OnLoggedIn;

        #endregion Events

        #region Methods

        /// <summary>
        /// Returns only the webcam IDs; not being logged in, a failed or data-less response, and an
        /// exception all give an empty sequence.
        /// </summary>
        public async Task<IEnumerable<string>> GetFavoriteWebcamsAsync()
        {
            try
            {
                if (await IsUserLoggedInAsync() == false)
                {
                    return Enumerable.Empty<string>();
                }

                var token = await GetToken();
                var response = await _civiService.GetFavoriteWebcamsAsync(token);

                if (response?.Data == null || response.IsSuccess == false)
                {
                    _loggerProxy.Error($"Failed to retrieve the favorite webcams, http status code is {response?.StatusCode}", response?.Exception);
                    return Enumerable.Empty<string>();
                }

                // The Select is deferred, so the IDs are read from response.Data when the caller
                // enumerates.
                return response.Data.Select(x => x.Id);
            }
            catch (Exception ex)
            {
                _loggerProxy.Error(ex.Message, ex);
            }

            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// A read error from secure storage is logged and treated as logged out.
        /// </summary>
        public async Task<bool> IsUserLoggedInAsync()
        {
            try
            {
                return string.IsNullOrEmpty(await _secureStorage.GetAsync(CiviToken)) == false;
            }
            catch (Exception ex)
            {
                _loggerProxy.Error(ex.Message, ex);
            }

            return false;
        }

        /// <summary>
        /// Order after a token arrives: store it, confirm it with the backend, mark the user as
        /// logged in, run the caller's callback, fire the state trigger, then pull routes (and
        /// destinations) and clear IsFirstSync, and finally raise OnLoggedIn.
        /// </summary>
        public async Task<bool> LoginThroughBrowserAsync(Func<Task> actionAfterSuccessfullyLogin = null)
        {
            try
            {
                var logoutWithLoginRedirectUrl = _civiService.GetLogoutWithLoginRedirectUrl();
                // The browser flow must end on the app's own scheme so the redirect's properties,
                // including mobileToken, come back to AuthenticateAsync.
                var webAuthenticatorResult = await _webAuthenticator.AuthenticateAsync(new Uri(logoutWithLoginRedirectUrl), new Uri("unterwegs://"));
                if (webAuthenticatorResult.Properties.TryGetValue("mobileToken", out var token))
                {
                    // Stored before the status check because GetToken reads the token back from
                    // secure storage.
                    await _secureStorage.SetAsync(CiviToken, token);

                    var serviceResponseGetLoginStatus = await _civiService.GetLoginStatusAsync(await GetToken());

                    if (serviceResponseGetLoginStatus == null || serviceResponseGetLoginStatus.IsSuccess == false)
                    {
                        _loggerProxy.Error($"CIVI login failed, checking the login status failed, http status code is {serviceResponseGetLoginStatus?.StatusCode}", serviceResponseGetLoginStatus?.Exception);
                    }
                    else
                    {
                        _userInfoService.IsLoggedToCivi = true;

                        if (actionAfterSuccessfullyLogin != null)
                        {
                            await actionAfterSuccessfullyLogin();
                        }
                        _applicationStateManager.Fire(ApplicationStateTrigger.LoginCiviChanged);
                    }
                    // The first sync runs only when the backend confirmed the login; IsFirstSync
                    // is cleared afterwards even if the sync logged an error, because the sync
                    // methods swallow their exceptions.
                    if (serviceResponseGetLoginStatus?.IsSuccess ?? false)
                    {
                        await SyncRoutesWithBackendAsync();
                        _settings.Global().IsFirstSync = false;
                    }
                    OnLoggedIn?.Invoke(this, serviceResponseGetLoginStatus?.IsSuccess ?? false);

                    return serviceResponseGetLoginStatus?.IsSuccess ?? false;
                }
                else
                {
                    _loggerProxy.Error($"CIVI login failed, did not found the mobileToken in the redirect", null);
                }
            }
            catch (Exception ex)
            {
                _loggerProxy.Error(ex.Message, ex);
            }

            return false;
        }

        /// <summary>
        /// Already logged out counts as success. The token is removed only after the backend
        /// accepts the logout, so a failed call keeps the user logged in locally and returns false.
        /// </summary>
        public async Task<bool> LogoutAsync()
        {
            try
            {
                if (await IsUserLoggedInAsync() == false)
                {
                    return true;
                }

                var response = await _civiService.LogoutAsync(await GetToken());

                if (response == null || response.IsSuccess == false)
                {
                    _loggerProxy.Error($"CIVI logout failed, http status code is {response?.StatusCode}", response?.Exception);
                    return false;
                }

                _secureStorage.Remove(CiviToken);
                _userInfoService.IsLoggedToCivi = false;
                _applicationStateManager.Fire(ApplicationStateTrigger.LoginCiviChanged);

                return true;
            }
            catch (Exception ex)
            {
                _loggerProxy.Error(ex.Message, ex);
            }

            return false;
        }

        /// <summary>
        /// Not logged in returns true, since there is nothing to upload. Junction destinations are
        /// never sent; GetDestinationsFromDbAsync already drops them and the Where here drops them
        /// again.
        /// </summary>
        public async Task<bool> SetDestinationsAsync()
        {
            try
            {
                if (await IsUserLoggedInAsync() == false)
                {
                    return true;
                }

                _loggerProxy.Debug("Send destinations to the backend");

                var destinations = await GetDestinationsFromDbAsync();
                var civiDestinations = destinations.Where(d => d.Type != DestinationType.Junction).Select(d => d.ToCiViModel()).ToList();
                var response = await _civiService.SetDestinationsAsync(await GetToken(), civiDestinations);

                if (response == null || response.IsSuccess == false)
                {
                    _loggerProxy.Error($"Failed to set destinations, http status code is {response?.StatusCode}", response?.Exception);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                _loggerProxy.Error(ex.Message, ex);
            }

            return false;
        }

        /// <summary>
        /// Not logged in returns true; each ID is wrapped in a FavoriteWebcam and the whole set is
        /// sent in one call.
        /// </summary>
        public async Task<bool> SetFavoriteWebcamsAsync(IEnumerable<string> webcams)
        {
            try
            {
                if (await IsUserLoggedInAsync() == false)
                {
                    return true;
                }

                var response = await _civiService.SetFavoriteWebcamsAsync(await GetToken(), webcams.Select(x => new FavoriteWebcam { Id = x }));

                if (response == null || response.IsSuccess == false)
                {
                    _loggerProxy.Error($"Failed to set the favorite webcams, http status code is {response?.StatusCode}", response?.Exception);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                _loggerProxy.Error(ex.Message, ex);
            }

            return false;
        }

        /// <summary>
        /// Only LocationBased routes are uploaded; not logged in returns true.
        /// </summary>
        public async Task<bool> SetRoutesAsync()
        {
            try
            {
                if (await IsUserLoggedInAsync() == false)
                {
                    return true;
                }

                _loggerProxy.Debug("Send routes to the backend");

                var routes = await GetRoutesFromDbAsync();
                var civiRoutes = routes.Where(r => r.Type == RouteType.LocationBased).Select(x => x.ConvertToCiViModel()).ToList();

                var response = await _civiService.SetRoutesAsync(await GetToken(), civiRoutes);

                if (response == null || response.IsSuccess == false)
                {
                    _loggerProxy.Error($"Failed to set the routes, http status code is {response?.StatusCode}", response?.Exception);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                _loggerProxy.Error(ex.Message, ex);
            }

            return false;
        }

        /// <summary>
        /// Merges backend destinations into the local database: matching rows are updated, new ones
        /// added, and local rows whose ExternalId the backend no longer has are deleted. For
        /// example, backend {A, B} and local {A, C, and one with no ExternalId}: A is updated, B is
        /// added, C is removed unless it is a junction, and the row without an ExternalId stays.
        /// </summary>
        public async Task SyncDestinationsWithBackendAsync()
        {
            // Tracks whether WaitAsync finished, so the finally block releases the semaphore only
            // if it was taken; the early return when logged out exits before acquiring it.
            var semaphoreAcquired = false;
            try
            {
                if (await IsUserLoggedInAsync() == false)
                {
                    return;
                }

                await _semaphore.WaitAsync();
                semaphoreAcquired = true;

                _loggerProxy.Info("Sync destinations with the backend");

                // GetDestinationsFromBackendAsync throws on a failed response, so the merge never
                // runs against a missing backend list.
                IEnumerable<DestinationModel> destinationsCiam = await GetDestinationsFromBackendAsync() ?? throw new NullReferenceException(nameof(destinationsCiam));
                IEnumerable<DestinationModel> destinationsDb = await GetDestinationsFromDbAsync() ?? throw new NullReferenceException(nameof(destinationsDb));

                // ToDictionary throws on a duplicate ExternalId or a null one from the backend; local
                // rows without one are left out. The catch below then logs the error and abandons the
                // whole sync, so nothing is removed locally.
                var destinationsCiamLookup = destinationsCiam.ToDictionary(x => x.ExternalId);
                var destinationsDbLookup = destinationsDb.Where(x => x.ExternalId != null).ToDictionary(x => x.ExternalId);

                foreach (var destination in destinationsCiam)
                {
                    if (destination.ExternalId != null)
                    {
                        if (destinationsDbLookup.TryGetValue(destination.ExternalId, out var destinationDb))
                        {
                            // Copying the local Id, DatabaseId and UsageTimestamp makes
                            // AddOrUpdateAsync hit the existing row and keeps the locally recorded
                            // usage time instead of the backend's.
                            destination.Id = destinationDb.Id;
                            destination.DatabaseId = destinationDb.DatabaseId;
                            destination.UsageTimestamp = destinationDb.UsageTimestamp;
                        }

                        await _destinationDbService.AddOrUpdateAsync(destination.ToEntity());
                    }
                }

                // An empty backend list on the first sync skips the removal pass; otherwise every
                // local destination that has an ExternalId would be deleted.
                if (!destinationsCiam.Any() && _settings.Global().IsFirstSync)
                {
                    return;
                }

                foreach (var destination in destinationsDb)
                {
                    if ((destination.ExternalId != null) && destination.Type != DestinationType.Junction && !destinationsCiamLookup.ContainsKey(destination.ExternalId))
                    {
                        await _destinationDbService.RemoveAsync(destination.ToEntity());
                    }
                }
            }
            catch (Exception ex)
            {
                _loggerProxy.Error(ex.Message, ex);
            }
            finally
            {
                if (semaphoreAcquired)
                {
                    _semaphore.Release();
                }
            }
        }

        /// <summary>
        /// Runs the destination sync first, then re-checks login, because ParseRoutes needs current
        /// local destinations to resolve each route's endpoints. Any throw, such as a failed fetch
        /// or a duplicate or null ExternalId in ToDictionary, abandons the sync before the removal
        /// pass.
        /// </summary>
        public async Task SyncRoutesWithBackendAsync()
        {
            try
            {
                await SyncDestinationsWithBackendAsync();

                if (await IsUserLoggedInAsync() == false)
                {
                    return;
                }

                _loggerProxy.Info("Sync routes with the backend");

                IEnumerable<RouteModel> routesCiam = await GetRoutesFromBackendAsync() ?? throw new NullReferenceException(nameof(routesCiam));
                IEnumerable<RouteModel> routesDb = await GetRoutesFromDbAsync() ?? throw new NullReferenceException(nameof(routesDb));

                var routesCiamLookup = routesCiam.ToDictionary(x => x.ExternalId);
                var routesDbLookup = routesDb.Where(x => x.ExternalId != null).ToDictionary(x => x.ExternalId);

                foreach (var route in routesCiam)
                {
                    if (route.ExternalId != null)
                    {
                        if (routesDbLookup.TryGetValue(route.ExternalId, out var routeDb))
                        {
                            // Keeps the local RouteId so the upsert updates the same row, and
                            // keeps the local RoadSections instead of whatever the backend route
                            // carries.
                            route.RouteId = routeDb.RouteId;
                            route.RoadSections = routeDb.RoadSections;
                        }

                        await _routeDbService.AddOrUpdateRouteAsync(route.ConvertToEntity());
                    }
                }

                // Same first-sync guard as for destinations: an empty backend list on the first
                // sync must not wipe the local routes.
                if (!routesCiam.Any() && _settings.Global().IsFirstSync)
                {
                    return;
                }

                foreach (var route in routesDb)
                {
                    // JunctionBased routes are never deleted by this pass; other routes with an
                    // ExternalId that the backend lacks are deleted by RouteId.
                    if ((route.ExternalId != null) && route.Type != RouteType.JunctionBased && !routesCiamLookup.ContainsKey(route.ExternalId))
                    {
                        await _routeDbService.DeleteRouteAsync(route.RouteId);
                    }
                }
            }
            catch (Exception ex)
            {
                _loggerProxy.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Throws the response's own exception when there is one, otherwise an
        /// InvalidOperationException, so callers can tell a failed fetch from an empty list.
        /// </summary>
        private async Task<IEnumerable<DestinationModel>> GetDestinationsFromBackendAsync()
        {
            var response = await _civiService.GetDestinationsAsync(await GetToken());

            if (response?.Data == null || response.IsSuccess == false)
            {
                _loggerProxy.Error($"Failed to retrieve the routes, http status code is {response?.StatusCode}", response?.Exception);
                throw response?.Exception ?? new InvalidOperationException("It's not possible to get destinatins from CIAM");
            }

            return response.Data.Select(x => x.ToModel());
        }

        private async Task<IEnumerable<DestinationModel>> GetDestinationsFromDbAsync()
        {
            var destinations = await _destinationDbService.GetAsync();
            // Junction destinations are filtered out here, so every caller of this helper sees
            // only non-junction destinations.
            return destinations.Select(d => d.ToModel()).Where(d => d.Type != DestinationType.Junction);
        }

        /// <summary>
        /// Endpoints are looked up in the local destinations, so this helper depends on the
        /// destination sync having run first.
        /// </summary>
        private async Task<IEnumerable<RouteModel>> GetRoutesFromBackendAsync()
        {
            var response = await _civiService.GetRoutesAsync(await GetToken());
            
            if (response?.Data == null || response.IsSuccess == false)
            {
                _loggerProxy.Error($"Failed to retrieve the routes, http status code is {response?.StatusCode}", response?.Exception);
                throw response?.Exception ?? new InvalidOperationException("It's not possible to get routes from CIAM");
            }

            var destinations = await GetDestinationsFromDbAsync();
            var destinationsLookup = destinations?.Where(d => d.ExternalId != null).ToDictionary(d => d.ExternalId);
            // Backend routes with no local destination that has an ExternalId would all be
            // dropped, which would let the removal pass delete every local route; throwing here
            // aborts the route sync instead.
            if (response.Data.Any() && (destinationsLookup == null || destinationsLookup.Any() == false))
            {
                throw new InvalidOperationException("Failed to parse routes. There are no destinations that could be assigned");
            }
            return ParseRoutes(response.Data, destinationsLookup);
        }

        private async Task<IEnumerable<RouteModel>> GetRoutesFromDbAsync()
        {
            var entities = await _routeDbService.GetRoutesAsync();
            return entities.Select(r => r.ConvertToModel());
        }

        private async Task<string> GetToken()
        {
            var token = await _secureStorage.GetAsync(CiviToken);
            // The "MobileApi " prefix is the scheme every CiVi call expects in front of the stored
            // token.
            return "MobileApi " + token;
        }

        /// <summary>
        /// Returns an empty list for a null or empty backend sequence before the lookup is used;
        /// this is the only path where destinationsLookup may be null.
        /// </summary>
        private List<RouteModel> ParseRoutes(IEnumerable<Route> backendRoutes, Dictionary<string, DestinationModel> destinationsLookup)
        {
            var routes = new List<RouteModel>();

            if ((backendRoutes != null && !backendRoutes.Any()) || backendRoutes == null)
            {
                return routes;
            }

            // ForEach here is the Xamarin.Forms.Internals extension over IEnumerable, applied to
            // each backend route in order.
            backendRoutes.ForEach(backendRoute =>
            {
                var route = backendRoute.ConvertToModel();
                // A route is kept only if both endpoint ExternalIds resolve to local destinations.
                // Otherwise it is logged and dropped, which also means bridator local copy gets deleted
                // in the removal pass.
                var hasStartDestination = destinationsLookup.TryGetValue(backendRoute.LocationStartId, out var startDestination);
                var hasFinishDestination = destinationsLookup.TryGetValue(backendRoute.LocationFinishId, out var finishDestination);

                if (hasStartDestination && hasFinishDestination)
                {
                    route.DestinationFrom = startDestination;
                    route.DestinationTo = finishDestination;
                    routes.Add(route);
                }
                else
                {
                    // A missing endpoint stays null after TryGetValue, so the log shows an empty
                    // ID for that side, not the ID the backend sent.
                    _loggerProxy.Warn("There are missing destinations for the route with ID {0}. Start destination ID: {1}; Finish destination ID: {2}", backendRoute.Id, startDestination?.ExternalId, finishDestination?.ExternalId);
                }
            });

            return routes;
        }
        #endregion Methods
    }
}
