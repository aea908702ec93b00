using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.PushNotificaitons;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;
using Xamarin.Forms.Internals;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager
{
    public class RouteManager : IRouteManager
    {
        private readonly IApplicationCache _applicationCache;
        private readonly IApplicationStateManager _applicationStateManager;
        private readonly ICiviManager _civiManager;
        private readonly IDestinationDbService _destinationDbService;
        private readonly ILoggerProxy _logger;
        private readonly IPushNotificationsManager _pushNotificationsManager;
        private readonly IRouteDbService _routeDbService;
        private readonly ISettings _settings;
        private readonly IUserInfoService _userInfoService;

        /// <summary>
        /// Constructor of the class
        /// </summary>
        public RouteManager(IRouteDbService routeDbService, ILoggerProxy logger,
            IPushNotificationsManager pushNotificationsManager, ICiviManager civiManager,
            IApplicationStateManager applicationStateManager, IApplicationCache applicationCache,
            IDestinationDbService destinationDbService, ISettings settings,
            IUserInfoService userInfoService)
        {
            _routeDbService = routeDbService;
            _logger = logger;
            _pushNotificationsManager = pushNotificationsManager;
            _civiManager = civiManager;
            _applicationStateManager = applicationStateManager;
            _applicationCache = applicationCache;
            _destinationDbService = destinationDbService;
            _settings = settings;
            _userInfoService = userInfoService;
        }

        /// <summary>
        /// Deletes a route from the DB
        /// </summary>
        public async Task DeleteRouteAsync(RouteModel model)
        {
            // Syncs with the backend before anything is removed locally, so the backend state is
            // current before the deletion and the later SetRoutesAsync.
            await _civiManager.SyncRoutesWithBackendAsync();
            await _pushNotificationsManager.DeletePushDefinitionsAsync(model);
            await _routeDbService.DeleteRouteAsync(model.RouteId);
            // The route's road sections are deleted with it, and so are a junction route's
            // destinations below: the model's copies lose their database ids, so saving the
            // model again (the undo) stores them anew.
            model.RoadSections?.ForEach(section => section.RoadSectionId = 0);

            // Only junction-based routes have their two destinations removed along with them;
            // other route types leave their destinations stored.
            if (model.Type == RouteType.JunctionBased)
            {
                await _destinationDbService.RemoveAsync(model.DestinationFrom.ToEntity());
                await _destinationDbService.RemoveAsync(model.DestinationTo.ToEntity());
                model.DestinationFrom.DatabaseId = model.DestinationTo.DatabaseId = 0;
            }

            await _routeDbService.DeleteTripInfosAsync(model.ExternalId);

            _logger.Debug("Deleted route {0}", model.ToLogString());

            // The cache is rebuilt before SetRoutesAsync and the RoutesChanged trigger, so
            // anything reacting to them reads the list without the deleted route.
            await RefreshRoutesCacheFromTheDatabaseAsync();
            await _civiManager.SetRoutesAsync();
            _applicationStateManager.Fire(ApplicationStateTrigger.RoutesChanged);
        }

        /// <summary>
        /// Refreshes all the routes from the database and returns the list items
        /// </summary>
        public async Task<IEnumerable<RouteModel>> GetRoutesAsync()
        {
            try
            {
                await _civiManager.SyncRoutesWithBackendAsync();
                await RefreshRoutesCacheFromTheDatabaseAsync();

                return _applicationCache.GetObjects<RouteModel>();
            }
            catch (Exception ex)
            {
                // Any failure in syncing or reloading is logged and turned into a null result
                // rather than thrown, so callers must handle null.
                _logger.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// Gets the list of the routes from the cache if it isn't empty
        /// otherwise reads the items from the DB and then updates the cache
        /// </summary>
        public async Task<IEnumerable<RouteModel>> GetRoutesFromCacheAsync()
        {
            _logger.Debug("Get all routes from the cache");

            var routes = _applicationCache.GetObjects<RouteModel>();
            // Both a null and an empty cache count as a miss, so with no stored routes every call
            // goes back to the database.
            if (routes?.Any() != true)
            {
                await RefreshRoutesCacheFromTheDatabaseAsync();
                return _applicationCache.GetObjects<RouteModel>();
            }

            return routes;
        }

        /// <summary>
        /// Checks whether the specified destination is assigned to any of the routes
        /// </summary>
        public async Task<bool> IsDestinationUsedInRoutes(DestinationModel destination)
        {
            var routes = await GetRoutesAsync();
            // A null result from GetRoutesAsync, after a failure, yields false through the
            // null-conditional chain.
            return routes?
                .Where(route => route.DestinationFrom.Id == destination.Id || route.DestinationTo.Id == destination.Id)?
                .Any() == true;
        }

        /// <summary>
        /// Compares two lists of road sections if they are identical according to the needs of our business
        /// </summary>
        public bool CompareRoadSections(List<RoadSectionModel> roadSections1, List<RoadSectionModel> roadSections2)
        {
            // both lists must exist and must have items
            if (roadSections1?.Any() != true || roadSections2?.Any() != true)
            {
                return false;
            }

            // must have the same inner list items
            if (roadSections1.Count != roadSections2.Count)
            {
                return false;
            }

            // each inner item must have the same properties values
            for (var nIndex = 0; nIndex < roadSections1.Count; nIndex++)
            {
                var roadSection1 = roadSections1[nIndex];
                var roadSection2 = roadSections2[nIndex];

                if (!roadSection1.RoadName.Equals(roadSection2.RoadName))
                {
                    return false;
                }

                if (!roadSection1.Direction.Equals(roadSection2.Direction))
                {
                    return false;
                }

                if (roadSection1.FromKm != roadSection2.FromKm)
                {
                    return false;
                }

                if (roadSection1.ToKm != roadSection2.ToKm)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Adds or updates the specified route and refreshes the list items
        /// </summary>
        public async Task SaveRouteAsync(RouteModel model)
        {
            // The existing push definitions are deleted before the new ones are saved, so
            // definitions the model no longer holds do not remain.
            await _civiManager.SyncRoutesWithBackendAsync();
            await _pushNotificationsManager.DeletePushDefinitionsAsync(model);
            await _pushNotificationsManager.SavePushDefinitionsAsync(model, true);
            await _routeDbService.AddOrUpdateRouteAsync(model.ConvertToEntity());
            await _routeDbService.AddOrUpdateTripInfoAsync(model.TripInfo?.ToEntity());

            _logger.Debug("Saved route {0}", model.ToLogString());

            // Cache refresh comes before SetRoutesAsync and the RoutesChanged trigger so they see
            // the saved route.
            await RefreshRoutesCacheFromTheDatabaseAsync();
            await _civiManager.SetRoutesAsync();
            _applicationStateManager.Fire(ApplicationStateTrigger.RoutesChanged);
        }

        /// <summary>
        /// Syncs routes notification definition with CIVI
        /// </summary>
        public async Task SyncRoutePushDefinitionsAsync()
        {
            // The method returns when the user is not logged in, or when the definitions are
            // already marked as in sync.
            if (!_userInfoService.IsLoggedToCivi || (_userInfoService.IsLoggedToCivi && _settings.Global().PushDefinitionsInSync))
            {
                return;
            }

            // A failed sync or reload gives null; the flag stays unset, so the next call tries again.
            var routes = await GetRoutesAsync();
            if (routes == null)
            {
                return;
            }

            foreach (var route in routes)
            {
                var pushDefinition = await _pushNotificationsManager.GetPushDefinitionsAsync(route);
                route.Notifications = pushDefinition?.ToList() ?? new List<RouteNotificationModel>();

                await _pushNotificationsManager.SavePushDefinitionsAsync(route, true);
            }

            // The in-sync flag is set only after every route has been saved, so a failure partway
            // through leaves it unset and the whole sync runs again on the next call.
            _settings.Global().PushDefinitionsInSync = true;
        }

        /// <summary>
        /// Update arrival time in <seealso cref="RouteModel.TripInfo"/> and other calculations related to trip information
        /// </summary>
        /// <param name="route">a route model</param>
        /// <param name="tripManager">injected dependency</param>
        /// <param name="updateDestinations">if set to <c>true</c> [update destinations].</param>
        public async Task UpdateArrivalTimeAsync(RouteModel route, ITripManager tripManager, bool updateDestinations = false)
        {
            if (route == null)
            {
                return;
            }

            // Destinations that are the user's current location are never updated, even when
            // updateDestinations is true.
            var allCalculatedTrips = await tripManager.GetTripAsync(
                    route.DestinationFrom, route.DestinationTo, route.TravelType, 
                    updateDestinationFrom: updateDestinations && !route.DestinationFrom.IsCurrentUserLocation, 
                    updateDestinationTo: updateDestinations && !route.DestinationTo.IsCurrentUserLocation);

            // Case where no trip found
            if (allCalculatedTrips == null || !allCalculatedTrips.Any())
            {
                // Only the trip model is cleared, so the earlier minutes and delay values stay in
                // TripInfo.
                if (route.TripInfo != null)
                {
                    route.TripInfo.TripModel = null;
                }

                return;
            }

            // only the first time (when created)
            // store the coordinates of the first type of trip type under this route
            // in order to compare it later when calculate the quickest way
            if (route.RoadSections == null || !route.RoadSections.Any() || 
                route.OriginalCoordinates == null || !route.OriginalCoordinates.Any())
            {
                TripModel firstTrip = null;
                foreach (var trip in allCalculatedTrips)
                {
                    // there is trip but it could have some issue with trip type and return null
                    if (trip == null)
                    {
                        continue;
                    }

                    // The reference trip is chosen by TravelTime, while the best trip below is
                    // chosen by TotalTime, so the two can differ.
                    if (firstTrip == null || trip.TravelTime < firstTrip.TravelTime)
                    {
                        firstTrip = trip;
                    }
                }

                if (firstTrip != null)
                {
                    route.RoadSections = firstTrip.RoadSections?.ToList();
                    route.OriginalCoordinates = new List<SimpleTypes.LocationCoordinates>(firstTrip.OriginalCoordinates);
                }
            }

            TripModel circledTrip = null;
            TripModel bestTrip = null;

            foreach (var trip in allCalculatedTrips)
            {
                // there is trip but it could have some issue with trip type and return null
                if (trip == null)
                {
                    continue;
                }

                // verify if it is the same route
                var areTheSameRoads = CompareRoadSections(route.RoadSections?.ToList(), trip.RoadSections?.ToList());
                // When several trips match the stored roads, the last matching one is kept.
                if (areTheSameRoads)
                {
                    circledTrip = trip;
                }

                // The strict less-than comparison means that on equal TotalTime the earlier trip
                // in the list is kept.
                if (bestTrip == null || trip.TotalTime < bestTrip.TotalTime)
                {
                    bestTrip = trip;
                }
            }

            // if quickest way is even not exist then nothing to do here
            if (bestTrip == null)
            {
                return;
            }

            var routeComparingThresholdSeconds = _settings.Global().RoutesComparingThresholdSeconds;
            // if route with same type exist, verify time difference
            if (circledTrip != null && bestTrip != circledTrip)
            {
                var travelTimeDeviationInSeconds = circledTrip.TotalTime.TotalSeconds - bestTrip.TotalTime.TotalSeconds;
                
                // if the time difference is within the threshold, the user still prefers the circled route
                if (travelTimeDeviationInSeconds <= routeComparingThresholdSeconds)
                {
                    bestTrip = circledTrip;
                }  
            }

            route.TripInfo ??= new RouteTripInfoModel();
            route.TripInfo.IsRouteDelayed = bestTrip.TrafficMessages?.Any() == true;
            // The casts truncate, so a total of 12.9 minutes is stored as 12.
            route.TripInfo.Minutes = (int)bestTrip.TotalTime.TotalMinutes;
            route.TripInfo.DelayMinutes = (int)bestTrip.ExpectedDelay.TotalMinutes;
            route.TripInfo.RouteExtrernalId = route.ExternalId;
            // This is a reference comparison, so it is true only when the chosen trip object is
            // the matching one.
            route.TripInfo.IsSameRoute = bestTrip == circledTrip;
            route.TripInfo.TripModel = bestTrip;
        }

        /// <summary>
        /// Updates the specified items in the DB
        /// </summary>
        public async Task UpdateRoutesAsync(IEnumerable<RouteModel> models)
        {
            _logger.Debug("Update routes in the DB");

            foreach (var m in models)
            {
                await _routeDbService.AddOrUpdateRouteAsync(m.ConvertToEntity());
                // The trip info is passed on even when it is null, and the database service
                // receives null for routes without trip info.
                await _routeDbService.AddOrUpdateTripInfoAsync(m.TripInfo?.ToEntity());
            }

            // The cache is refreshed once after all routes are written, not after each route.
            await RefreshRoutesCacheFromTheDatabaseAsync();
        }

        /// <summary>
        /// Gets all routes from the local database
        /// </summary>
        private async Task<List<RouteModel>> GetRoutesFromDbAsync()
        {
            var models = new List<RouteModel>();
            var routeEntities = await _routeDbService.GetRoutesAsync();
            if (routeEntities?.Any() != true)
            {
                // An empty or null route set returns an empty list, so callers never get null from
                // here.
                return models;
            }

            var allTripInfos = await _routeDbService.GetRouteTripInfosAsync();
            var tripInfoLookup = new Dictionary<string, RouteTripInfoEntity>();
            // Ignore possible duplicates
            allTripInfos.Where(tripInfo => !string.IsNullOrWhiteSpace(tripInfo.RouteExtrernalId)).ForEach(tripInfo =>
            {
                if (tripInfoLookup.ContainsKey(tripInfo.RouteExtrernalId))
                {
                    _logger.Warn("Trip info with external ID '{0}' already exists in the database", tripInfo.RouteExtrernalId);
                }
                // If an external ID appears twice, the warning is logged and the later entry
                // replaces the earlier one.
                tripInfoLookup[tripInfo.RouteExtrernalId] = tripInfo;
            });

            foreach (var routeEntity in routeEntities)
            {
                var routeModel = routeEntity.ConvertToModel();
                // A route with no matching trip info keeps whatever TripInfo ConvertToModel gives
                // it.
                if (tripInfoLookup.TryGetValue(routeEntity.ExternalId, out var tripInfo))
                {
                    routeModel.TripInfo = tripInfo.ToModel();
                }
                models.Add(routeModel);
            }

            return models;
        }

        /// <summary>
        /// Updates cache data from the DB
        /// </summary>
        private async Task RefreshRoutesCacheFromTheDatabaseAsync()
        {
            _logger.Debug("Refresh routes cache from the DB");

            var models = await GetRoutesFromDbAsync();

            foreach (var routeModel in models)
            {
                var pushDefinition = await _pushNotificationsManager.GetPushDefinitionsAsync(routeModel);
                // The notifications are loaded before the cache is replaced, so cached models
                // always carry their push definitions.
                routeModel.Notifications = pushDefinition.ToList();
            }

            _applicationCache.RefreshCache(models);
        }
    }
}
