/*
 * Runs app startup in a fixed order. It first logs and removes any leftover crash log, then
 * prepares user info and push notifications and prunes destinations. Next it downloads each data
 * set in turn, setting the matching AppInitState flag and publishing ApplicationInitializedEvent
 * after each one. It ends by syncing route push definitions and tracking item counts. An exception
 * at any stage stops the rest of the sequence and is only logged, so every flag after the failing
 * step stays false. A successful civi login resyncs push subscriptions with the user's routes.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.PushNotificaitons;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using Prism.Events;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    public class Bootstrapper : IBootstrapper
    {
        private readonly IEChargingStationManager _eChargingStationManager;
        private readonly IEventAggregator _eventAggregator;
        private readonly IJunctionsManager _junctionsManager;
        private readonly ILoggerProxy _logger;
        private readonly IMatomoManager _matomoManager;
        private readonly IParkAndDriveManager _parkAndRideManager;
        private readonly IRestStationsManager _parkingInfoManager;
        private readonly ISalesLocationsManager _pointsOfSaleManager;
        private readonly IPushNotificationsManager _pushNotificationsManager;
        private readonly IRoadsManager _roadsManager;
        private readonly IRouteManager _routeManager;
        private readonly IDestinationManager _destinationManager;
        private readonly IUserInfoManager _userInfoManager;
        private readonly IWebCamManager _webCamManager;

        /// <summary>
        /// Listeners read these flags when the event fires, because the published event parameters
        /// carry no data of their own.
        /// </summary>
        public AppInitializationState AppInitState { get; set; } = new AppInitializationState();

        public Bootstrapper(
                IEChargingStationManager eChargingStationManager,
                IUserInfoManager userInfoManager,
                IRestStationsManager parkingInfoManager,
                IEventAggregator eventAggregator,
                ILoggerProxy logger,
                ISalesLocationsManager pointsOfSaleManager,
                IWebCamManager webCamManager,
                IRoadsManager roadsManager,
                IMatomoManager matomoManager,
                IParkAndDriveManager parkAndRideManager,
                IPushNotificationsManager pushNotificationsManager,
                IJunctionsManager junctionsManager,
                IRouteManager routeManager,
                ICiviManager civiManager,
                IDestinationManager destinationManager)
        {
            _eChargingStationManager = eChargingStationManager;
            _userInfoManager = userInfoManager;
            _eventAggregator = eventAggregator;
            _logger = logger;
            _pointsOfSaleManager = pointsOfSaleManager;
            _parkingInfoManager = parkingInfoManager;
            _webCamManager = webCamManager;
            _roadsManager = roadsManager;
            _matomoManager = matomoManager;
            _pushNotificationsManager = pushNotificationsManager;
            _junctionsManager = junctionsManager;
            _parkAndRideManager = parkAndRideManager;
            _routeManager = routeManager;
            _destinationManager = destinationManager;
            // The civi manager is used only for this subscription and is not kept in a field.
            civiManager.OnLoggedIn += CiviManagerOnLoggedIn;
        }

        /// <summary>
        /// Each stage sets bridator flag and publishes ApplicationInitializedEvent so listeners can read
        /// AppInitState and enable features as they become ready.
        /// </summary>
        public async Task InitAsync()
        {
            // Fetched once and reused to publish after every stage.
            var appInitEvent = _eventAggregator.GetEvent<ApplicationInitializedEvent>();

            try
            {
                // Runs first, so a crash log left by the previous run is reported before later
                // steps can fail; a file error here also ends InitAsync through the catch below.
                CollectAndLogUnhandledExceptions();

                // These three steps set no flag and publish nothing; a failure in any of them
                // means no data set gets downloaded.
                await _userInfoManager.InitializeValuesAsync(null);
                await _pushNotificationsManager.InitPushNotificationsAsync();
                await _destinationManager.RemoveUnusedDestinationsAsync();
                await _roadsManager.DownloadAndStoreRoadsAsync(true);
                AppInitState.RoadsInitialized = true;
                // The flag is set before publishing, so subscribers handling the event already see
                // it as true.
                appInitEvent.Publish(new ApplicationInitializedEventParams());

                await _junctionsManager.DownloadAndStoreJunctionsAsync();
                AppInitState.JunctionsInitialized = true;
                appInitEvent.Publish(new ApplicationInitializedEventParams());

                await _webCamManager.DownloadAndStoreWebCamsAsync();
                AppInitState.WebCamsInitialized = true;
                appInitEvent.Publish(new ApplicationInitializedEventParams());

                await _eChargingStationManager.DownloadAndStoreEChargingStationsAsync();
                AppInitState.ChargingStationsInitialized = true;
                appInitEvent.Publish(new ApplicationInitializedEventParams());

                await _parkingInfoManager.DownloadAndStoreRestStationsAsync();
                AppInitState.RestAreasInitialized = true;
                appInitEvent.Publish(new ApplicationInitializedEventParams());

                await _pointsOfSaleManager.DownloadAndStoreSalesLocationsAsync();
                AppInitState.SalesLocationsInitialized = true;
                appInitEvent.Publish(new ApplicationInitializedEventParams());

                await _parkAndRideManager.DownloadAndStoreParkAndDriveAsync();
                AppInitState.ParkAndDriveInitialized = true;
                appInitEvent.Publish(new ApplicationInitializedEventParams());

                // These last two steps set no flag and publish no event.
                await _routeManager.SyncRoutePushDefinitionsAsync();

                await _matomoManager.TrackItemCount();
            }
            catch (Exception e)
            {
                // One catch covers the whole sequence, so the first failure skips every later
                // stage and callers of InitAsync never see the exception.
                _logger.Error(e.Message, e);
            }

        }

        /// <summary>
        /// async void event handler: exceptions are not seen by the caller, so they are caught and
        /// logged here.
        /// </summary>
        private async void CiviManagerOnLoggedIn(object sender, bool success)
        {
            // A failed login does nothing. On success, the route list is loaded first and its
            // external ids are passed on for push synchronization.
            if (success)
            {
                try
                {
                    await _pushNotificationsManager.SynchronizePushNotificationsWithRoutesAsync((await _routeManager.GetRoutesAsync()).Select(r => r.ExternalId));
                }
                catch (Exception e)
                {
                    _logger.Error(e.Message, e);
                }
            }
        }
        /// <summary>
        /// Reads the crash log from the documents folder, logs all of it as a single error, then
        /// deletes it so each crash is reported once.
        /// </summary>
        private void CollectAndLogUnhandledExceptions()
        {
            var unhandledExceptionsLogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),"unhandled_exceptions.log");

            if (!File.Exists(unhandledExceptionsLogPath))
                return;

            var logContent = File.ReadAllText(unhandledExceptionsLogPath);
            _logger.Error(logContent, null);
            // Deleted only after logging succeeds; if logging throws, the file stays and is read
            // again on the next start.
            File.Delete(unhandledExceptionsLogPath);
        }
    }
}
