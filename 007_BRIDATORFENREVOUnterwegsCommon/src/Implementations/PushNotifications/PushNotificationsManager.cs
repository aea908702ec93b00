/*
 * Keeps the device's push registration and the route-based push definitions stored on the backend
 * in step with the app's routes. InitPushNotificationsAsync hooks the platform push service's
 * events, asks it for a token and registers the device through Odin, saving the returned
 * installation id as the registration id and refreshing expiry dates. Definitions are read through
 * Odo and written or deleted through Odin, each split into point-based and highway variants, with
 * the registration id from IUserInfoService as the push id. Every public method except the
 * synchronization one does nothing, or returns null, while the global AllowPushNotifications
 * setting is off. Failed writes and deletes throw PushWritingException or PushDeletingException,
 * while failed reads are logged and give null.
 */
using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Exceptions;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odin.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.PushNotificaitons;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.PushNotifications
{
    public class PushNotificationsManager : IPushNotificationsManager
    {
        #region private members

        private readonly BackendServices.BackendServices _backendServices;
        private readonly ILogger _logger;
        private readonly INavigationServiceProxy _navigationService;
        private readonly IPerformanceManager _performanceManager;
        private readonly IPushNotificationService _pushNotificationService;
        private readonly ISettings _settings;
        private readonly IUserInfoManager _userInfoManager;
        private readonly IUserInfoService _userInfoService;
        /// <summary>
        /// Set only after a registration fully succeeds, including the expiry update. Once true,
        /// RegisterDeviceOnBackendAsync returns at once for the rest of this instance's life, token
        /// refreshes included.
        /// </summary>
        private bool _deviceRegistered;

        #endregion private members

        #region public members

        public PushNotificationsManager(ILogger logger,
            INavigationServiceProxy navigationServiceProxy,
            IUserInfoService userInfoService,
            IUserInfoManager userInfoManager,
            BackendServices.BackendServices backendServices,
            ISettings settings,
            IPerformanceManager performanceManager,
            IPushNotificationService pushNotificationService)
        {
            _logger = logger;
            _navigationService = navigationServiceProxy;
            _userInfoService = userInfoService;
            _userInfoManager = userInfoManager;
            _backendServices = backendServices;
            _performanceManager = performanceManager;
            _settings = settings;
            _pushNotificationService = pushNotificationService;
        }

        /// <summary>
        /// Read from the settings on every access, so a change to the global setting applies to the
        /// next call of any public method.
        /// </summary>
        private bool AllowPushNotifications => _settings.Global().AllowPushNotifications;

        public async Task DeletePushDefinitionsAsync(RouteModel routeModel)
        {
            if (!AllowPushNotifications)
            {
                return;
            }

            // A null result means the feature is off or the route lacks an endpoint; nothing is
            // deleted then.
            var routeNotifications = await GetPushDefinitionsAsync(routeModel);
            if (routeNotifications is not null)
            {
                // Deletion stops at the first failure: DeletePushDefinitionFromBackendAsync throws
                // for a zero notification id, a missing registration id or a failed backend call,
                // and the remaining definitions are left in place.
                foreach (var route in routeNotifications)
                {
                    await DeletePushDefinitionFromBackendAsync(route);
                }
            }
        }

        public async Task<IEnumerable<RouteNotificationModel>> GetPushDefinitionsAsync(RouteModel routeModel)
        {
            if (!AllowPushNotifications)
            {
                return null;
            }

            // Both endpoints are needed because matching compares each definition against the from
            // and to coordinates.
            if (routeModel?.DestinationFrom is null ||
                routeModel.DestinationTo is null)
            {
                return null;
            }

            // Starting from an empty sequence means the result is empty, not null, when both
            // backend reads fail or no registration id exists.
            IEnumerable<RouteNotificationModel> routeNotifications = Enumerable.Empty<RouteNotificationModel>();

            // Both lists are fetched for the device's registration id, not for this route, and are
            // then narrowed to this route with IsRouteMatched.
            var defintions = await GetPushDefinitionsFromBackendAsync<PushDefinitionRead>();
            var highwayDefintions = await GetPushDefinitionsFromBackendAsync<HighwayPushDefinition>();

            LocationCoordinates locationFrom = routeModel.DestinationFrom.GetLocation();
            LocationCoordinates locationTo = routeModel.DestinationTo.GetLocation();

            // Highway matches come first in the result, followed by point-based matches. The
            // Concat, Where and Select chain is lazy, so matching runs when the caller enumerates
            // the result.
            if (highwayDefintions is not null)
            {
                routeNotifications = routeNotifications.Concat(highwayDefintions?
                    .Where(pd => pd.IsRouteMatched(locationFrom, locationTo))
                    .Select(pd => pd.ToRouteNotificaitonModel()));
            }

            if (defintions is not null)
            {
                routeNotifications = routeNotifications
                    .Concat(defintions?
                        .Where(pd => pd.IsRouteMatched(locationFrom, locationTo))
                        .Select(pd => pd.ToRouteNotificaitonModel()));
            }

            return routeNotifications;
        }

        public async Task InitPushNotificationsAsync()
        {
            if (!AllowPushNotifications)
            {
                return;
            }

            // Start and Stop bracket the whole setup so the metric includes the backend
            // registration round trip.
            _performanceManager.Start(PerformanceMetric.DataInitializationPushNotifications_DD);

            //subscribe events
            _pushNotificationService.OnNotificationReceived += OnNotificationReceived;
            // Each call adds all four handlers again, so calling this method twice makes every
            // event run its handler twice.
            _pushNotificationService.OnNotificationOpened += OnNotificationOpened;
            _pushNotificationService.OnTokenRefresh += OnTokenRefresh;
            _pushNotificationService.OnNotificationError += OnNotificationError;

            //request for ID
            _pushNotificationService.RegisterForPushNotifications();

            // The token may not be available yet; RegisterDeviceOnBackendAsync then returns
            // without registering, and OnTokenRefresh retries once the service reports a token.
            await RegisterDeviceOnBackendAsync();

            _performanceManager.Stop(PerformanceMetric.DataInitializationPushNotifications_DD);
        }

        /// <summary>
        /// Sends a push definition to the backend for each notification of the route.
        /// </summary>
        /// <param name="routeModel"></param>
        /// <param name="insertUpdated"></param>
        public async Task SavePushDefinitionsAsync(RouteModel routeModel, bool insertUpdated = false)
        {
            if (!AllowPushNotifications)
            {
                return;
            }

            // Returns unless the route has at least one notification and both endpoints; the !=
            // true comparison also covers a null route or a null Notifications list.
            if (routeModel?.Notifications?.Any() != true ||
                routeModel.DestinationFrom is null ||
                routeModel.DestinationTo is null)
            {
                return;
            }

            foreach (var routeNotificationModel in routeModel.Notifications)
            {
                //add road Id only on junction types, the standard routine is used for all other types
                if (routeModel.Type == RouteType.JunctionBased)
                {
                    // For example, a junction-based route whose start junction lies on road 12 and
                    // end junction on road 15 gets RoadId 12 and a logged warning; a missing start
                    // road gives RoadId 0. Other route types keep whatever RoadId the model
                    // already holds.
                    int? roadFromId = routeModel.DestinationFrom.Junction?.Road?.ExternalId;
                    int? roadToId = routeModel.DestinationTo.Junction?.Road?.ExternalId;

                    routeNotificationModel.RoadId = roadFromId ?? 0;

                    //roads should be equals
                    if (roadFromId != roadToId)
                    {
                        _logger.Warn("Junction-based route has junctions laying on different roads");
                        _logger.Debug("Destination From (road ID): '{0}', Destinatin To (road ID): '{1}'",
                            roadFromId, roadToId);
                    }
                }

                routeNotificationModel.RouteExternalId = routeModel.ExternalId;
                // The call writes the backend definition id back into the model, which later
                // deletion needs. A write failure throws and leaves the later notifications of the
                // route unsent.
                await SendRouteNotificationToBackendAsync(routeNotificationModel, insertUpdated);
            }
        }

        public async Task SynchronizePushNotificationsWithRoutesAsync(IEnumerable<string> routeIds)
        {
            // Guards on the Civi login state instead of AllowPushNotifications, so this runs even
            // with push notifications switched off in the settings.
            if (!_userInfoService.IsLoggedToCivi ||
                routeIds is null ||
                !routeIds.Any())
            {
                return;
            }

            foreach (var externalId in routeIds)
            {
                if (!string.IsNullOrWhiteSpace(externalId))
                {
                    //get ALL point-based queries for the current external id
                    var defintions = await _backendServices.Odo.GetPushDefinitionsAsync(null, routeId: externalId);
                    await UpdatePushIdsAsync(defintions);

                    //get ALL highway queries for the current external id
                    var highwayDefintions = await _backendServices.Odo.GetPushDefinitionsForHighwaysAsync(null, routeId: externalId);

                    await UpdatePushIdsAsync(highwayDefintions);
                }
            }
        }

        #endregion public members

        #region private helper

        /// <summary>
        /// Both variants are stamped with the current registration id as push id and the
        /// Xamarin.Forms runtime platform name, for example "iOS" or "Android".
        /// </summary>
        private async Task<BasePushDefinition> CreatePushDefinitionAsync(RouteNotificationModel routeNotificationModel)
        {
            var platform = Device.RuntimePlatform;
            if (routeNotificationModel.IsHighwayNotification)
            {
                return routeNotificationModel.ToHighwayPushDefinition(_userInfoService.RegistrationId, platform);
            }

            var pushDefinition = routeNotificationModel.ToPushDefinition(_userInfoService.RegistrationId, platform);
            // Duplicate GIP links are removed before sending. A null link list stays null.
            if (pushDefinition.RelevantGipLinks is not null)
            {
                pushDefinition.RelevantGipLinks = await pushDefinition.RelevantGipLinks.Distinct().ToListInBackgroundAsync();
            }

            return pushDefinition;
        }

        private void OnNotificationError(PushNotificationErrorEventArgs e)
        {
            _logger.Error("Push notifications initialization error. Type: {0}, Message: {1}", e.Type, e.Message);
        }

        private void OnNotificationOpened(PushNotificationResponseEventArgs e)
        {
            // Navigation runs through BeginInvokeOnMainThread because the push service may raise
            // this event off the UI thread. The lambda is async void, so its exceptions are caught
            // and logged inside it.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    _logger.Info("Opening the traffic page for a received notification");
                    // Returning to the root first means the TrafficMessages tab is selected from
                    // the root page, whatever page was open when the notification was tapped.
                    await _navigationService.GoBackToRootAsync();
                    await _navigationService.SelectTabAsync("TrafficMessages");
                }
                catch (Exception ex)
                {
                    _logger.Error(ex.Message, ex);
                }
            });
        }

        private void OnNotificationReceived(PushNotificationDataEventArgs e)
        {
            _logger.Debug("Notificaiton received");
        }

        /// <summary>
        /// An async void event handler: the try/catch keeps any exception from escaping onto the
        /// caller's synchronization context.
        /// </summary>
        private async void OnTokenRefresh(PushNotificationTokenEventArgs e)
        {
            try
            {
                _logger.Info("Device token: {0}", e.Token);
                await RegisterDeviceOnBackendAsync();
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }

        #region service access

        private async Task DeletePushDefinitionFromBackendAsync(RouteNotificationModel routeNotification)
        {
            // A zero RouteNotificationId means the notification was never written to the backend,
            // since SendRouteNotificationToBackendAsync stores the id returned by a successful
            // write.
            if (
                routeNotification is null ||
                routeNotification.RouteNotificationId == 0 ||
                string.IsNullOrWhiteSpace(_userInfoService.RegistrationId))
            {
                _logger.Warn("It's not possible to delete a push definition without registration ID and push definition ID");
                throw new PushDeletingException("It's not possible to delete a push definition without registration ID and push definition ID");
            }

            if (routeNotification.IsHighwayNotification)
            {
                _ = await DeletePushDefinitionFromBackendAsync(_backendServices.Odin.DeleteHighwayPushDefinitionAsync, nameof(_backendServices.Odin.DeleteHighwayPushDefinitionAsync), routeNotification);
            }
            else
            {
                _ = await DeletePushDefinitionFromBackendAsync(_backendServices.Odin.DeletePushDefinitionAsync, nameof(_backendServices.Odin.DeletePushDefinitionAsync), routeNotification);
            }
        }

        /// <summary>
        /// Shared by both delete paths: func is the Odin delete method for the variant, called with
        /// the registration id and the definition id as text (id 42 becomes "42"), and funcName
        /// only labels the error log.
        /// </summary>
        private async Task<ServiceResponse<PushDeleteResponse>> DeletePushDefinitionFromBackendAsync(Func<string, string, Task<ServiceResponse<PushDeleteResponse>>> func, string funcName, RouteNotificationModel routeNotification)
        {
            var result = await func.Invoke(_userInfoService.RegistrationId, routeNotification.RouteNotificationId.ToString());
            if (result?.IsSuccess != true)
            {
                _logger.Error("The {0} has finished failed.", funcName);
                throw new PushDeletingException("It's not possible to delete the push definition from the backend");
            }

            return result;
        }

        /// <summary>
        /// Dispatches on T: HighwayPushDefinition reads highway definitions, any other T reads
        /// point-based ones and casts the list to IList&lt;T&gt;. Callers in this class use only
        /// HighwayPushDefinition and PushDefinitionRead. Returns null when the device has no
        /// registration id or the read fails.
        /// </summary>
        private async Task<IList<T>> GetPushDefinitionsFromBackendAsync<T>() where T : BasePushDefinition
        {
            if (string.IsNullOrWhiteSpace(_userInfoService.RegistrationId))
            {
                _logger.Warn("Device '{0}' is not registered for push notifications", _pushNotificationService.Token);
                return null;
            }

            if (typeof(T) == typeof(HighwayPushDefinition))
            {
                var result = await _backendServices.Odo.GetPushDefinitionsForHighwaysAsync(pushId: _userInfoService.RegistrationId);

                if (result?.IsSuccess != true)
                {
                    _logger.Error("The {0} has finished failed.", nameof(_backendServices.Odo.GetPushDefinitionsForHighwaysAsync));
                    return null;
                }

                return (IList<T>)result.Data;
            }

            var result2 = await _backendServices.Odo.GetPushDefinitionsAsync(pushId: _userInfoService.RegistrationId);
            if (result2?.IsSuccess != true)
            {
                _logger.Error("The {0} has finished failed.", nameof(_backendServices.Odo.GetPushDefinitionsAsync));
                return null;
            }

            return (IList<T>)result2.Data;
        }

        /// <summary>
        /// Registers the current token with Odin, passing the stored registration id. Every
        /// exception, including a PushWritingException from the expiry update, is logged and
        /// swallowed, and _deviceRegistered then stays false, so a later call or token refresh
        /// tries again.
        /// </summary>
        private async Task RegisterDeviceOnBackendAsync()
        {
            try
            {
                if (_deviceRegistered)
                {
                    return;
                }

                // With no token yet there is nothing to register; the flag stays false so
                // OnTokenRefresh can complete registration later.
                if (string.IsNullOrWhiteSpace(_pushNotificationService.Token))
                {
                    return;
                }

                string platform = Device.RuntimePlatform;

                _logger.Debug("Device ID: {0}", _pushNotificationService.Token);
                _logger.Debug("Registration ID: {0}", _userInfoService.RegistrationId);

                var result = await _backendServices.Odin.RegisterDeviceAsync(_userInfoService.RegistrationId,
                    _pushNotificationService.Token, platform);

                // Success is checked on two levels: the service call itself, then the payload's
                // IsSuccessful flag and a non-empty installation id.
                if (result?.IsSuccess != true)
                {
                    _logger.Error("The {0} has finished failed.", nameof(_backendServices.Odin.RegisterDeviceAsync));
                    _logger.Error("It's not possible to register the current device for push notifications");
                    return;
                }

                if (result.Data?.IsSuccessful is not true || string.IsNullOrWhiteSpace(result.Data.InstallationId))
                {
                    _logger.Error("The device has been registered not correctly [Error: {0}]", result.Data?.ErrorMessage);
                    return;
                }

                _logger.Debug("New registration ID: {0}", result?.Data?.InstallationId);
                // The registration id is saved before the expiry update, which looks up
                // definitions by _userInfoService.RegistrationId.
                await SaveRegistrationIdAsync(result.Data.InstallationId);
                await SaveDeviceIdAsync(_pushNotificationService.Token);

                // Without an expiration time from the backend the stored definitions keep their
                // current expiry dates.
                if (result.Data.ExpirationTime.HasValue)
                {
                    await UpdatePushDefinitionsOnBackendAsync(result.Data.ExpirationTime.Value);
                }

                _deviceRegistered = true;

                _logger.Info("The device has been registered for push notifications");
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }

        private async Task SaveDeviceIdAsync(string deviceId)
        {
            await _userInfoManager.SaveDeviceIdAsync(deviceId);
        }

        private async Task SaveRegistrationIdAsync(string installationId)
        {
            // Saves only when the id changed. string.Equals compares ordinally, and a null stored
            // id never equals the new one, so a first registration is always saved.
            if (!installationId.Equals(_userInfoService.RegistrationId))
            {
                await _userInfoManager.SavePushNotificaitonsRegistrationIdAsync(installationId);
            }
        }

        private async Task SendRouteNotificationToBackendAsync(RouteNotificationModel routeNotificationModel, bool insertUpdated)
        {
            if (routeNotificationModel is null)
            {
                return;
            }

            var pushDefinition = await CreatePushDefinitionAsync(routeNotificationModel);
            // With insertUpdated set, an existing definition id is cleared so the definition is
            // sent without its old id; otherwise the existing id goes along with the write.
            if (pushDefinition.DefinitionId.HasValue && insertUpdated)
            {
                pushDefinition.DefinitionId = null;
            }

            var pushWriteResponse = await WritePushDefinitionOnBackendAsync(pushDefinition);
            // A successful write whose response carries no id is treated as a failure, because the
            // model must hold an id for later deletion.
            if (pushWriteResponse?.DefinitionId is null)
            {
                throw new PushWritingException("The push definition hasn't been created on the backend side. Definition ID is empty");
            }

            // Storing the backend id lets DeletePushDefinitionFromBackendAsync pass its non-zero
            // check later.
            routeNotificationModel.RouteNotificationId = pushWriteResponse.DefinitionId.Value;
        }

        private async Task UpdatePushDefinitionsOnBackendAsync(DateTime expirationTime)
        {
            _logger.Info("Updating expiration dates for push definitions");

            // A missing registration id or a failed read gives null, which the loops below treat
            // as an empty list.
            var pushDefinitions = await GetPushDefinitionsFromBackendAsync<PushDefinitionRead>();
            foreach (var pd in pushDefinitions ?? Enumerable.Empty<PushDefinitionRead>())
            {
                var expirationDate = expirationTime.ToBackendFormat();
                // A point-based definition is only rewritten when bridator formatted expiry differs
                // from the stored one. Highway definitions below are always rewritten.
                if (!expirationDate.Equals(pd.ExpirationDate))
                {
                    pd.ExpirationDate = expirationDate;
                    // Read models are converted with ToPushDefinition before writing, matching the
                    // two types WritePushDefinitionOnBackendAsync accepts. Any failed write throws
                    // and ends the whole update.
                    _ = await WritePushDefinitionOnBackendAsync(pd.ToPushDefinition());
                }
            }

            var highwayPushDefinitions = await GetPushDefinitionsFromBackendAsync<HighwayPushDefinition>();
            foreach (var pd in highwayPushDefinitions ?? Enumerable.Empty<HighwayPushDefinition>())
            {
                pd.ExpirationDate = expirationTime.ToBackendFormat();
                _ = await WritePushDefinitionOnBackendAsync(pd);
            }
        }

        /// <summary>
        /// Rewrites each definition whose PushId differs from the current registration id, so
        /// definitions created under an earlier registration keep notifying this device.
        /// </summary>
        private async Task UpdatePushIdsAsync<T>(ServiceResponse<IList<T>> result) where T : BasePushDefinition
        {
            if (!result.IsSuccess ||
                result.Data is null)
            {
                return;
            }

            var pushId = _userInfoService.RegistrationId;

            foreach (var pd in result.Data)
            {
                if (!pd.PushId.Equals(pushId))
                {
                    pd.PushId = pushId;

                    // The stored expiry is reformatted into the backend format; an unparsable
                    // value is replaced by the current local time, for example "tomorrow" becomes
                    // now.
                    if (DateTime.TryParse(pd.ExpirationDate, out DateTime expirationDate))
                    {
                        pd.ExpirationDate = expirationDate.ToBackendFormat();
                    }
                    else
                    {
                        pd.ExpirationDate = DateTime.Now.ToBackendFormat();
                    }

                    // Point-based read models are converted before writing; highway definitions
                    // are written as they are.
                    if (pd is PushDefinitionRead definitionRead)
                    {
                        _ = await WritePushDefinitionOnBackendAsync(definitionRead.ToPushDefinition());
                    }
                    else
                    {
                        _ = await WritePushDefinitionOnBackendAsync(pd);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the Odin write method from the runtime type, checking HighwayPushDefinition first;
        /// any other type throws before a call is made. A failed response throws, while a
        /// successful one returns its payload, whose DefinitionId callers may still need to check.
        /// </summary>
        private async Task<PushWriteResponse> WritePushDefinitionOnBackendAsync<T>(T pushDefinition) where T : BasePushDefinition
        {
            ServiceResponse<PushWriteResponse> result = null;
            string funcName = string.Empty;

            if (pushDefinition is HighwayPushDefinition hpd)
            {
                result = await _backendServices.Odin.WriteHighwayPushDefinitionAsync(hpd);
                funcName = nameof(_backendServices.Odin.WriteHighwayPushDefinitionAsync);
            }
            else if (pushDefinition is PushDefinition pd)
            {
                result = await _backendServices.Odin.WritePushDefinitionAsync(pd);
                funcName = nameof(_backendServices.Odin.WritePushDefinitionAsync);
            }
            else
            {
                throw new PushWritingException($"Unknown push definition type {typeof(T)}");
            }

            if (result?.IsSuccess != true)
            {
                _logger.Error("The {0} has finished failed.", funcName);
                throw new PushWritingException("It's not possible to send the push defenition to the backend");
            }

            return result.Data;
        }

        #endregion service access

        #endregion private helper
    }
}
