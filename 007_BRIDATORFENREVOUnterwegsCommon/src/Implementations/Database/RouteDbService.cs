using BRIDATOR.FENREVO.CommonLibraries.Database.Interfaces;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Database
{
    /// <summary>
    /// Class <see cref="RouteDbService"/>.
    /// </summary>
    /// <seealso cref="IRouteDbService" />
    public class RouteDbService : IRouteDbService
    {
        /// <summary>
        /// Each method creates and disposes bridator own context, so no tracked entities are shared
        /// between calls.
        /// </summary>
        private readonly CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> _commonDbContextFactory;
        private readonly ILogger _logger;

        /// <summary>   Initializes a new instance of the <see cref="RouteDbService"/> class. </summary>
        /// <param name="logger">                   The logger. </param>
        /// <param name="commonDbContextFactory">   The CommonDbContext factory. </param>
        public RouteDbService(ILogger logger,
            CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> commonDbContextFactory)
        {
            _logger = logger;
            _commonDbContextFactory = commonDbContextFactory;
        }

        /// <summary>
        /// Adds or update route based upon the Id: 1. Adds new route if Id in NULL, 2. Update Route if existing.
        /// </summary>
        /// <param name="route">The route entity.</param>
        /// <returns></returns>
        public async Task AddOrUpdateRouteAsync(RouteEntity route)
        {
            try
            {
                if (route == null)
                {
                    return;
                }

                await using var context = _commonDbContextFactory.Create();
                // An Id of 0 marks a route that has not been stored yet; any other value is
                // treated as an existing row.
                if (route.Id != 0)
                {
                    // The junctions are swapped for the instances loaded by this context so the
                    // update does not try to insert or overwrite them. If no junction matches the
                    // Id, the reference becomes null.
                    if (route.DestinationFrom?.Junction != null)
                    {
                        var destinationFromJunction = context.Junctions.FirstOrDefault(j => j.Id == route.DestinationFrom.Junction.Id);
                        route.DestinationFrom.Junction = destinationFromJunction;
                    }

                    if (route.DestinationTo?.Junction != null)
                    {
                        var destinationToJunction = context.Junctions.FirstOrDefault(j => j.Id == route.DestinationTo.Junction.Id);
                        route.DestinationTo.Junction = destinationToJunction;
                    }

                    // The stored road sections of this route are removed first, so the route's
                    // current sections replace the old set rather than being merged with it.
                    var roadSectionEntities = context.RoadSections.Where(rs => rs.RouteId == route.Id);

                    context.RemoveRange(roadSectionEntities);

                    // Update marks the whole graph reachable from the route, so the loaded
                    // junctions and the new road sections are written in the same save.
                    context.Update(route);
                }
                else
                {
                    // Attaching first and then forcing Added keeps the whole object graph in one
                    // change set. Only the route itself is marked Added here.
                    context.Attach(route);
                    context.Entry(route).State = EntityState.Added;
                }
                await context.SaveChangesAsync();
            }
            catch(System.Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Adds or update route trip information asynchronous.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        public async Task AddOrUpdateTripInfoAsync(RouteTripInfoEntity entity)
        {
            try
            {
                // Trip info is keyed to a route by bridator external id, so an entity without one is
                // skipped, as is a null entity.
                if (string.IsNullOrWhiteSpace(entity?.RouteExtrernalId))
                {
                    return;
                }

                await using var context = _commonDbContextFactory.Create();
                // As with routes, an Id of 0 means the row is new.
                if (entity.Id != 0)
                {
                    context.Update(entity);
                }
                else
                {
                    context.Add(entity);
                }
                await context.SaveChangesAsync();
            }
            catch (System.Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Deletes the route asynchronous.
        /// </summary>
        /// <param name="id">The Route Id.</param>
        /// <returns></returns>
        public async Task DeleteRouteAsync(long id)
        {
            try
            {
                if (id <= 0)
                {
                    return;
                }
                await using var context = _commonDbContextFactory.Create();
                // A stub carrying only the key is enough to delete the row without loading it
                // first. If no row has this Id, SaveChanges throws and the error is only logged.
                context.Remove(new RouteEntity
                {
                    Id = id
                });

                await context.SaveChangesAsync();
            }
            catch(System.Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Deletes the route trip information asynchronous.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        public async Task DeleteTripInfoAsync(RouteTripInfoEntity entity)
        {
            try
            {
                if (entity == null)
                {
                    return;
                }
                await using var context = _commonDbContextFactory.Create();
                context.Remove(entity);
                await context.SaveChangesAsync();
            }
            catch (System.Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Deletes the trip infos.
        /// </summary>
        /// <param name="routeId">The route identifier.</param>
        /// <returns></returns>
        public async Task DeleteTripInfosAsync(string routeId)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(routeId))
                {
                    return;
                }
                await using var context = _commonDbContextFactory.Create();

                // The query is not run yet. Any() and RemoveRange each execute it against the
                // database.
                var entities = context.RouteTripInfos.Where(tripInfo => tripInfo.RouteExtrernalId.Equals(routeId));
                if (entities.Any())
                {
                    context.RemoveRange(entities);
                }

                await context.SaveChangesAsync();
            }
            catch (System.Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Gets a list of routes.
        /// </summary>
        /// <returns>
        /// A Task containing a list of all routes.
        /// </returns>
        public async Task<IList<RouteEntity>> GetRoutesAsync()
        {
            try
            {
                await using var context = _commonDbContextFactory.Create();
                // Both ends load their junction and bridator road, so callers get complete start and
                // end points without a second query.
                return await context.Routes
                    .Include(x => x.DestinationFrom)
                        .ThenInclude(d => d.Junction)
                            .ThenInclude(j => j.Road)
                    .Include(x => x.DestinationTo)
                        .ThenInclude(d => d.Junction)
                            .ThenInclude(j => j.Road)
                    .Include(x => x.RoadSections)
                    .ToListAsync();
            }
            catch(System.Exception ex)
            {
                _logger.Error(ex.Message, ex);
                // On failure, null is returned instead of an empty list, so callers must check for
                // null.
                return null;
            }
        }

        /// <summary>
        /// Gets the route trip informations asynchronous.
        /// </summary>
        /// <returns></returns>
        public async Task<IList<RouteTripInfoEntity>> GetRouteTripInfosAsync()
        {
            try
            {
                await using var context = _commonDbContextFactory.Create();
                return await context.RouteTripInfos.ToListAsync();
            }
            catch (System.Exception ex)
            {
                _logger.Error(ex.Message, ex);
                // On failure, null is returned instead of an empty list.
                return null;
            }
        }
    }
}
