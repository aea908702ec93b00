/*
 * Serves traffic messages split into priority and regular sets, backed by a backend traffic
 * service, a local database and the application cache. A full fetch pulls the backend list and
 * drops entries the validator rejects. It then replaces the database contents, reloads the rows as
 * models, adds speed and delay figures from a second backend call, and writes the result to the
 * unnamed cache slot. Cache-only reads fall back to that reload when the unnamed slot is empty;
 * named slots are filled only through StoreTrafficMessagesInCache. Failures are logged and surface
 * as null results rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager
{
    public class TrafficManager : ITrafficManager
    {
        private readonly IApplicationCache _applicationCache;
        private readonly BackendServices.BackendServices _backendServices;
        private readonly ILoggerProxy _logger;
        private readonly ITrafficMessageDbService _trafficMessageDbService;
        private readonly IValidator<BackendServices.Odo.Models.Traffic> _trafficValidator;
        private readonly IWebCamManager _webCamManager;

        public TrafficManager(IWebCamManager webCamManager, BackendServices.BackendServices backendServices,
            ILoggerProxy logger, ITrafficMessageDbService trafficMessageDbService, IApplicationCache applicationCache,
            IValidator<BackendServices.Odo.Models.Traffic> trafficValidator)
        {
            _webCamManager = webCamManager;
            _backendServices = backendServices;
            _logger = logger;
            _trafficMessageDbService = trafficMessageDbService;
            _applicationCache = applicationCache;
            _trafficValidator = trafficValidator;
        }

        /// <summary>
        /// A message counts as priority only when TypeEvent equals the exact, case-sensitive text
        /// shown. The regular set uses the negation, so every message lands in exactly one of the
        /// two sets.
        /// </summary>
        private readonly Func<TrafficModel, bool> _priorityFilter =
            x => x.TypeEvent == "Geisterfahrer";

        public async Task<IEnumerable<TrafficModel>> GetPriorityTrafficMessagesAsync()
        {
            return await GetTrafficMessagesAsync(getPriorityMessages: true);
        }

        public async Task<IEnumerable<TrafficModel>> GetPriorityTrafficMessagesFromCacheAsync(string name = null)
        {
            return await GetTrafficMessagesFromCacheAsync(getPriorityMessages: true, name);
        }

        public async Task<IEnumerable<TrafficModel>> GetRegularTrafficMessagesAsync()
        {
            return await GetTrafficMessagesAsync(getPriorityMessages: false);
        }

        public async Task<IEnumerable<TrafficModel>> GetRegularTrafficMessagesFromCacheAsync(string name = null)
        {
            return await GetTrafficMessagesFromCacheAsync(getPriorityMessages: false, name);
        }

        /// <summary>
        /// A null lookup result becomes an empty list, so callers can enumerate the result without
        /// a null check.
        /// </summary>
        public async Task<IEnumerable<WebCamModel>> GetWebcamsForTrafficAsync(TrafficModel traffic)
        {
            var webCams =
                await _webCamManager.GetWebCamsByIdsAsync(traffic.WebcamIds,
                    false);

            if (webCams == null)
            {
                _logger.Warn("Webcams for traffic weren't found");
                return new List<WebCamModel>();
            }

            return webCams;
        }

        /// <summary>
        /// Without a name nothing is stored, so this method only writes named slots and never
        /// replaces the unnamed slot that RefreshCacheAsync fills.
        /// </summary>
        public void StoreTrafficMessagesInCache(IEnumerable<TrafficModel> trafficModels, string name = null)
        {
            if (string.IsNullOrEmpty(name)) return;

            _logger.Debug("Store objects with {0} in cache", name);

            _applicationCache.RefreshCache(trafficModels, name);
        }

        /// <summary>
        /// Every call goes to the backend first. Because the refresh swallows its own errors, the
        /// cache is still read after a backend failure and may hold older data. A null cache result
        /// makes Where throw; that is caught and turns into a null return.
        /// </summary>
        private async Task<IEnumerable<TrafficModel>> GetTrafficMessagesAsync(bool getPriorityMessages)
        {
            try
            {
                await RefreshDatabaseAndCacheFromBackendAsync();

                return getPriorityMessages
                    ? _applicationCache.GetObjects<TrafficModel>().Where(_priorityFilter)
                    : _applicationCache.GetObjects<TrafficModel>().Where(x => !_priorityFilter(x));
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
            }

            return null;
        }

        private async Task<IEnumerable<TrafficModel>> GetTrafficMessagesFromCacheAsync(
            bool getPriorityMessages, string name = null)
        {
            try
            {
                _logger.Debug("Get all traffic messages from the cache");
                var trafficMessages = _applicationCache.GetObjects<TrafficModel>(name: name);
                // With a name, the named slot is returned as found, even when empty. Only the
                // unnamed slot falls back to a database reload.
                if (string.IsNullOrEmpty(name))
                {
                    if (trafficMessages?.Any() != true)
                    {
                        await RefreshCacheAsync();
                        trafficMessages = _applicationCache.GetObjects<TrafficModel>();
                    }
                }

                return getPriorityMessages
                    ? trafficMessages?.Where(_priorityFilter)
                    : trafficMessages?.Where(x => !_priorityFilter(x));
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
            }

            return null;
        }

        private async Task RefreshCacheAsync()
        {
            try
            {
                _logger.Debug("Refreshing traffic-cache from the database ...");

                var trafficMessageEntities = await _trafficMessageDbService.GetAllAsync();

                // ToList materialises the models, so the enrichment below changes the same
                // instances that are then cached. A null database result leaves trafficModels
                // null, which skips enrichment and passes null to the cache.
                var trafficModels = trafficMessageEntities?.Select(e => e.ConvertToModel()).ToList();

                await RefreshTrafficInformationAsync(trafficModels);

                _applicationCache.RefreshCache(trafficModels);
            }

            catch (Exception e)
            {
                _logger.Error(e.Message, e);
            }
        }

        private async Task RefreshDatabaseAndCacheFromBackendAsync()
        {
            try
            {
                await RefreshDatabaseFromBackendAsync();

                await RefreshCacheAsync();
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
            }
        }

        private async Task RefreshDatabaseFromBackendAsync()
        {
            try
            {

                var result = await _backendServices.Odo.GetTrafficAsync();

                // A null response, or any non-success status other than 304 Not Modified, ends
                // here and leaves the database as it was.
                if (result?.IsSuccess != true && result?.StatusCode != HttpStatusCode.NotModified)
                {
                    _logger.Error("The {0} has finished failed.", nameof(_backendServices.Odo.GetTrafficAsync));
                    return;
                }

                var trafficMessages = result.Data;

                // An empty or missing list, from either a 304 or a successful call, also leaves
                // the database untouched; only the 304 case is logged.
                if (trafficMessages?.Any() != true)
                {
                    if (result.StatusCode == HttpStatusCode.NotModified)
                        _logger.Info("The data from the {0} service is not modified",
                            nameof(_backendServices.Odo.GetTrafficAsync));
                    return;
                }

                // Entries the validator rejects are dropped before the overwrite, so they never
                // reach the database or, through it, the cache.
                await _trafficMessageDbService.OverrideAllAsync(trafficMessages.Where(t => _trafficValidator.Validate(t))
                    .Select(t => t.ConvertToEntity()));
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
            }
        }

        private async Task RefreshTrafficInformationAsync(IList<TrafficModel> trafficModels)
        {
            if (trafficModels == null)
                return;

            var serviceResponse = await _backendServices.Odo.GetTrafficInformationAsync(false);

            if (serviceResponse?.IsSuccess == true)
            {
                var trafficInformation =
                    serviceResponse.Data.ToDictionary(i => i.MessageId);

                foreach (var trafficModel in trafficModels)
                {
                    // Messages are joined on the text form of EventAmId, so an EventAmId of 4711
                    // matches a MessageId of "4711". Models without a match keep their loaded
                    // values.
                    if (trafficInformation.TryGetValue(trafficModel.EventAmId.ToString(), out var information))
                    {
                        trafficModel.AverageSpeed = information.AverageSpeed;
                        trafficModel.AverageSpeedText = information.AverageSpeedText;
                        trafficModel.DelayTime = information.DelayTime;
                        trafficModel.DelayText = information.DelayText;
                    }
                }
            }
        }
    }
}
