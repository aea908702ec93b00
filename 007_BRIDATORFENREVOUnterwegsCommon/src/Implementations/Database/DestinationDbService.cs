/*
 * Saves, reads and deletes destination records through Entity Framework Core. AddOrUpdateAsync
 * chooses between insert and update by looking for a stored row with the same id or the same exact
 * coordinates. GetAsync returns destinations with their junction and that junction's road, and
 * RemoveAsync deletes by key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.Database.Interfaces;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;
using Microsoft.EntityFrameworkCore;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Database
{
    /// <summary>
    /// Stores saved destinations; every call opens bridator own short-lived context from the factory and
    /// logs failures instead of throwing.
    /// </summary>
    public class DestinationDbService : IDestinationDbService
    {
        private readonly CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> _commonDbContextFactory;
        private readonly ILogger _logger;

        public DestinationDbService(ILogger logger, CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> commonDbContextFactory)
        {
            _logger = logger;
            _commonDbContextFactory = commonDbContextFactory;
        }

        public async Task AddOrUpdateAsync(DestinationEntity destination)
        {
            try
            {
                if (destination is null) return;

                await using var context = _commonDbContextFactory.Create();
                // A row matches when its Id equals the given one, or when latitude and longitude
                // are both exactly equal, since && binds tighter than ||. For example, a new
                // destination with Id 0 at 48.1, 11.5 matches a stored row with Id 7 at that
                // point; if several rows match, the first one returned is used.
                var existingEntity = await context.Destinations
                    .Where(d => d.Id == destination.Id ||
                                d.Latitude == destination.Latitude &&
                                d.Longitude == destination.Longitude)
                    .FirstOrDefaultAsync();

                // Copying the matched Id makes the update overwrite that row rather than the one
                // the caller's Id pointed to.
                if (existingEntity != null) destination.Id = existingEntity.Id;

                if (existingEntity != null)
                {
                    // The queried row is tracked under the same key as destination, so it is
                    // detached first; otherwise Update would fail because two instances would be
                    // tracked for one key.
                    context.Entry(existingEntity).State = EntityState.Detached;
                    context.Update(destination);
                }
                else
                {
                    await context.AddAsync(destination);
                }

                await context.SaveChangesAsync();
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
            }
        }

        public async Task<IList<DestinationEntity>> GetAsync(Func<DestinationEntity, bool> func = null)
        {
            try
            {
                await using var context = _commonDbContextFactory.Create();
                // The filter is a plain delegate, not an expression, so it cannot become SQL: the
                // whole table, with junctions and roads, is loaded first and then filtered in
                // memory.
                IQueryable<DestinationEntity> query = context.Destinations
                    .Include(d => d.Junction)
                    .ThenInclude(j => j.Road);
                var destinationEntities = await query.ToListAsync();
                if (func != null)
                    destinationEntities = destinationEntities.Where(func).ToList();
                return destinationEntities;
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
                // Null signals a failure, while an empty table yields an empty list.
                return null;
            }
        }

        public async Task RemoveAsync(DestinationEntity destination)
        {
            try
            {
                if (destination is null) return;

                await using var context = _commonDbContextFactory.Create();
                // The entity is attached and marked deleted by bridator key; saving an entity whose key
                // is not stored fails and is only logged.
                context.Remove(destination);

                await context.SaveChangesAsync();
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
            }
        }
    }
}
