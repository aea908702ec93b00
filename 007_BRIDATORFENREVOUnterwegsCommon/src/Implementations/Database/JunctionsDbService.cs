/*
 * Reads and replaces the stored junctions, opening a new CommonDbContext for each call.
 * OverrideAllAsync replaces the whole Junctions table inside one transaction: CheckRoads logs
 * junctions whose road reference matches no stored Road, then the old rows are bulk-deleted and
 * the new ones bulk-inserted. GetAsync loads junctions with their roads and applies an optional
 * filter in memory. Exceptions are logged through ILoggerProxy and not rethrown.
 */
using EFCore.BulkExtensions;
using BRIDATOR.FENREVO.CommonLibraries.Database.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Database
{
    public class JunctionsDbService : IJunctionsDbService
    {
        private readonly CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> _commonDbContextFactory;
        private readonly ILoggerProxy _logger;

        public JunctionsDbService(ILoggerProxy logger, CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> commonDbContextFactory)
        {
            _logger = logger;
            _commonDbContextFactory = commonDbContextFactory;
        }

        public async Task<IList<JunctionEntity>> GetAsync(Func<JunctionEntity, bool> func = null)
        {
            try
            {
                await using (var context = _commonDbContextFactory.Create())
                {
                    // Include loads each junction's Road together with it, so callers can still
                    // read the road after the context is disposed.
                    var model = context.Junctions.Include(pi => pi.Road);

                    if (func != null)
                    {
                        var result = (await model.ToListAsync()).Where(func).ToList();
                        return result;
                    }
                    else
                    {
                        var result = await model.ToListAsync();
                        return result;
                    }
                }
            }
            catch (Exception exception)
            {
                _logger.Error(exception.Message, exception);
                return null;
            }
        }

        public async Task OverrideAllAsync(IEnumerable<JunctionEntity> entities)
        {
            try
            {
                // A null or empty input returns before any context is opened, so the table is
                // never cleared without replacement rows.
                if (entities?.Any() != true)
                {
                    return;
                }

                await using (var context = _commonDbContextFactory.Create())
                await using (var transaction = await context.Database.BeginTransactionAsync())
                {
                    CheckRoads(context, entities);

                    if (context.Junctions.Any())
                    {
                        // The delete and the insert share one transaction. With 5 stored rows and
                        // 3 new entities, the table holds exactly those 3 after commit. If the
                        // insert throws, the uncommitted transaction rolls back on disposal and
                        // the 5 old rows stay.
                        await context.BulkDeleteAsync(context.Junctions.ToList());
                    }

                    await context.BulkInsertAsync(entities.ToList());
                    await context.SaveChangesAsync();
                    await transaction.CommitAsync();
                }
            }
            catch (Exception exception)
            {
                _logger.Error(exception.Message, exception);
            }
        }

        private void CheckRoads(CommonDbContext context, IEnumerable<JunctionEntity> entities)
        {
            // ToDictionary throws on a duplicate road ExternalId. The caller's catch then logs the
            // error and stops the replacement before anything is deleted.
            var roadsDictionary = context.Roads.ToDictionary(r => r.ExternalId);

            foreach (var e in entities)
            {
                // A junction with no RoadExternalId counts as missing bridator road.
                if (!e.RoadExternalId.HasValue || !roadsDictionary.ContainsKey(e.RoadExternalId.HasValue ? e.RoadExternalId.Value : -1))
                {
                    _logger.Error($"There is no road for the junction with ID {e.Id} (road ID: {e.RoadExternalId})", null);
                }
            }
        }
    }
}
