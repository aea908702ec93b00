/*
 * Manages saved destinations that are kept in a local database and mirrored in the application
 * cache. Each write (save, remove, remove unused) first syncs destinations with the backend
 * through the civi manager, then changes the database and reloads the cache from it. After that it
 * calls SetDestinationsAsync on the civi manager and, unless told not to, fires the
 * DestinationsChanged state trigger. Every cache reload drops Junction destinations. Reads either
 * sync and reload, or serve the cache and reload only when it is empty. No exceptions are caught
 * here; they pass to the caller.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager
{
    public class DestinationManager : Interfaces.Manager.IDestinationManager
    {
        #region Private fields

        private readonly Interfaces.IApplicationCache _applicationCache;
        private readonly Interfaces.Manager.IApplicationStateManager _applicationStateManager;
        private readonly Interfaces.Manager.ICiviManager _civiManager;
        private readonly Interfaces.Database.IDestinationDbService _destinationDbService;
        private readonly Interfaces.ILocationService _locationService;
        private readonly Interfaces.Proxy.ILoggerProxy _logger;
        private readonly Interfaces.Manager.IRouteManager _routeManager;
        /// <summary>
        /// Settings supply RecentDestinationsAmount, the number of unused destinations that
        /// RemoveUnusedDestinationsAsync keeps.
        /// </summary>
        private readonly Interfaces.ISettings _settings;

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Constrcutor
        /// </summary>
        /// <param name="destinationDbService">the parameter <see cref="Interfaces.Database.IDestinationDbService"/></param>
        /// <param name="logger">the parameter <see cref="Interfaces.Proxy.ILoggerProxy"/></param>
        /// <param name="locationService">the parameter <see cref="Interfaces.ILocationService"/></param>
        /// <param name="civiManager">the parameter <see cref="Interfaces.Manager.ICiviManager"/></param>
        /// <param name="applicationStateManager">the parameter <see cref="Interfaces.Manager.IApplicationStateManager"/></param>
        /// <param name="applicationCache">the parameter <see cref="Interfaces.IApplicationCache"/></param>
        /// <param name="routeManager">the parameter <see cref="Interfaces.Manager.IRouteManager"/></param>
        /// <param name="settings">the parameter <see cref="Interfaces.ISettings"/></param>
        public DestinationManager(
            Interfaces.Database.IDestinationDbService destinationDbService,
            Interfaces.Proxy.ILoggerProxy logger,
            Interfaces.ILocationService locationService,
            Interfaces.Manager.ICiviManager civiManager,
            Interfaces.Manager.IApplicationStateManager applicationStateManager,
            Interfaces.IApplicationCache applicationCache,
            Interfaces.Manager.IRouteManager routeManager,
            Interfaces.ISettings settings)
        {
            _destinationDbService = destinationDbService;
            _locationService = locationService;
            _logger = logger;
            _civiManager = civiManager;
            _applicationStateManager = applicationStateManager;
            _applicationCache = applicationCache;
            _routeManager = routeManager;
            _settings = settings;
        }

        #endregion Constructors

        #region Public Methods

        /// <inheritdoc/>
        public async Task<DestinationModel> GetCurrentLocationAsync()
        {
            var servicesResult = await _locationService.GetCurrentLocationAsync(true);

            // The result is built fresh from the location service on every call and is not stored
            // in the database or the cache. IsUsedInRoute is set to true.
            return new DestinationModel
            {
                Color = (Color)CommonHelper.GetResource("BubbleBGInitial"),
                IsUsedInRoute = true,
                Name = TranslationHelper.GetResource(TranslationKeys.CurrentLocation),
                LocationCoordinates = new LocationCoordinates
                {
                    Latitude = servicesResult.Location.Latitude,
                    Longitude = servicesResult.Location.Longitude
                }
            };
        }

        /// <inheritdoc/>
        public async Task<IEnumerable<DestinationModel>> GetDestinationsAsync()
        {
            // The backend sync runs before the cache reload, so the returned list includes
            // whatever the sync wrote to the database.
            await _civiManager.SyncDestinationsWithBackendAsync();

            await RefreshCacheFromTheDatabaseAsync();

            return _applicationCache.GetObjects<DestinationModel>();
        }

        /// <inheritdoc/>
        public async Task<IEnumerable<DestinationModel>> GetDestinationsFromCacheAsync()
        {
            _logger.Debug($"Get all {nameof(DestinationModel)} from the cache");
            var results = _applicationCache.GetObjects<DestinationModel>();

            // An empty cache causes one database reload. If the database is empty too, the second
            // read is returned as it is.
            if (results == null || !results.Any())
            {
                await RefreshCacheFromTheDatabaseAsync();
                return _applicationCache.GetObjects<DestinationModel>();
            }
            return results;
        }

        /// <inheritdoc/>
        public async Task RemoveDestinationAsync(DestinationModel destination)
        {
            await _civiManager.SyncDestinationsWithBackendAsync();

            _logger.Debug($"Remove destination from the DB ({destination})");
            // The model is converted to an entity, and the database service decides which stored
            // row matches it.
            await _destinationDbService.RemoveAsync(destination.ToEntity());
            await RefreshCacheFromTheDatabaseAsync();

            // SetDestinationsAsync is called only after the database and the cache have both been
            // updated.
            await _civiManager.SetDestinationsAsync();
            _applicationStateManager.Fire(ApplicationStateTrigger.DestinationsChanged);
        }

        /// <inheritdoc/>
        public async Task RemoveUnusedDestinationsAsync()
        {
            await _civiManager.SyncDestinationsWithBackendAsync();

            var entities = await _destinationDbService.GetAsync();

            // A null result from the database stops here, so nothing is removed, no cache refresh
            // runs and no event fires.
            if (entities == null)
            {
                return;
            }

            var destinationsWithoutRoute = new List<Models.Entities.DestinationEntity>();

            foreach (var destination in entities)
            {
                // Each check is awaited one after another. A destination used by any route is
                // kept, however old it is.
                if (await _routeManager.IsDestinationUsedInRoutes(destination.ToModel()))
                {
                    continue;
                }
                destinationsWithoutRoute.Add(destination);
            }

            // Sorting newest first means the loop below removes the oldest unused destinations.
            var unusedDestintionToBeCleanedUp = destinationsWithoutRoute
                .OrderByDescending(d => d.UsageTimestamp);

            var count = 0;

            foreach (var destination in unusedDestintionToBeCleanedUp)
            {
                // The post-increment keeps the first RecentDestinationsAmount entries. Example:
                // with an amount of 3 and 5 unused destinations, indices 0 to 2 stay and the two
                // oldest, at 3 and 4, are removed. An amount of 0 removes all of them.
                if (count++ < _settings.Global().RecentDestinationsAmount)
                {
                    continue;
                }

                await _destinationDbService.RemoveAsync(destination);
            }

            await RefreshCacheFromTheDatabaseAsync();

            await _civiManager.SetDestinationsAsync();
            _applicationStateManager.Fire(ApplicationStateTrigger.DestinationsChanged);
        }

        /// <inheritdoc/>
        public async Task SaveDestinationAsync(DestinationModel destination, bool fireChangedEvent = true)
        {
            await _civiManager.SyncDestinationsWithBackendAsync();

            _logger.Debug($"Save destination into the DB ({destination})");
            var entity = destination.ToEntity();
            await _destinationDbService.AddOrUpdateAsync(entity);
            // The id is read after the write so that a new destination takes the id the database
            // gave it.
            // Its ExternalId is kept too, so a later save of the model writes the same one.
            destination.DatabaseId = entity.Id;
            destination.ExternalId = entity.ExternalId;
            // The cache is reloaded only after the ids are copied, so the model and the cache
            // agree on them.
            await RefreshCacheFromTheDatabaseAsync();

            await _civiManager.SetDestinationsAsync();
            // Passing false lets a caller save without firing DestinationsChanged. The database,
            // the cache and the civi manager are still updated.
            if (fireChangedEvent)
            {
                _applicationStateManager.Fire(ApplicationStateTrigger.DestinationsChanged);
            }
        }

        #endregion Public Methods

        #region Private Methods

        private async Task RefreshCacheFromTheDatabaseAsync()
        {
            _logger.Debug($"Refresh cache from the DB for {nameof(DestinationModel)}");
            var entities = await _destinationDbService.GetAsync();
            _logger.Trace($"Number of entities: {entities?.Count ?? 0}");
            // Junction destinations stay in the database but never reach the cache, so neither
            // cache read returns them.
            var models = entities?.Select(e => e.ToModel()).Where(d => d.Type != DestinationType.Junction);
            _applicationCache.RefreshCache<DestinationModel>(models);
        }

        #endregion Private Methods
    }
}
