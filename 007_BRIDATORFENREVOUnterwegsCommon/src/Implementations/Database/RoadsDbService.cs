/*
 * Merges road records into the Roads table and reads them back, creating a fresh context from the
 * factory on each call. AddOrUpdateAsync matches incoming roads to stored ones by ExternalId,
 * gives matched ones the stored primary key so they are written as updates, and adds the rest.
 * GetAsync loads every road and filters on the client. Both methods log and swallow any exception,
 * so callers never see an error.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.CommonLibraries.Database.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Database
{
    /// <summary>
    /// Service for accessing the Roads Database
    /// </summary>
    /// <seealso cref="IRoadsDbService" />
    public class RoadsDbService : IRoadsDbService
    {
        private readonly CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> _commonDbContextFactory;
        private readonly ILoggerProxy _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="RoadsDbService"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="commonDbContextFactory">Factory for CommonDbContext.</param>
        public RoadsDbService(ILoggerProxy logger, CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> commonDbContextFactory)
        {
            _logger = logger;
            _commonDbContextFactory = commonDbContextFactory;
        }

        /// <summary>
        /// Merges Road data with existing Road data.
        /// </summary>
        /// <param name="roads">A list of Roads (e.g. Autoban-Stl.A2).</param>
        public async Task AddOrUpdateAsync(IEnumerable<RoadModel> roads)
        {
            try
            {
                _logger.Debug($"Update roads start");

                if (roads is null || !roads.Any())
                    return;

                await using CommonDbContext context = _commonDbContextFactory.Create();
                // Loads and tracks every stored road keyed by ExternalId; if two stored roads
                // share an ExternalId, ToDictionary throws, the catch logs it, and nothing is
                // saved.
                var roadsLookup = context.Roads.ToDictionary(r => r.ExternalId);
                _logger.Debug("  Roads lookup contains '{0}' items", roadsLookup.Count);

                foreach (var road in roads.Where(road => road != null))
                {
                    if (roadsLookup.TryGetValue(road.ExternalId, out var existing))
                    {
                        _logger.Trace("  Update the existing road with ID {0}", existing.Id);
                        // The context already tracks the stored entity with this key, so it is
                        // detached first; attaching the incoming road with the same Id would
                        // otherwise fail on the duplicate key.
                        context.Entry(existing).State = EntityState.Detached;
                        // Copying the key makes the update hit the existing row: an incoming "A2"
                        // whose stored match has Id 7 is saved as row 7.
                        road.Id = existing.Id;
                        context.Entry(road).State = EntityState.Modified;
                        context.Update(road);
                    }
                    else
                    {
                        _logger.Trace("  Add a new road with ID {0}", road.ExternalId);
                        await context.AddAsync(road);
                    }
                }

                // All adds and updates are written in this single call; if it fails, the error is
                // only logged.
                await context.SaveChangesAsync();
                _logger.Debug($"Update roads end");
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Gets the Roads asynchronous.
        /// </summary>
        /// <param name="func">Callback Method for filtering the Result</param>
        /// <returns></returns>
        public async Task<IList<RoadModel>> GetAsync(Func<RoadModel, bool> func = null)
        {
            // Stays null when loading fails, so callers must handle a null list.
            IList<RoadModel> result = null;

            try
            {
                await using CommonDbContext context = _commonDbContextFactory.Create();
                IQueryable<RoadModel> query = context.Roads;
                // The filter is a delegate, so it runs in memory after all rows are loaded.
                result = func != null ? (await query.ToListAsync()).Where(func).ToList() : await query.ToListAsync();
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }

            return result;
        }
    }
}
