/*
 * Reads and replaces the stored construction sites, opening a new context from the factory on
 * every call. GetAllAsync returns the sites with their roads, optionally filtered.
 * OverrideAllAsync swaps the whole table for a new set inside one transaction. Both methods catch
 * every exception and log it: a failed read returns null, and a failed replace returns normally
 * with nothing to show it failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using EFCore.BulkExtensions;

using BRIDATOR.FENREVO.CommonLibraries.Database.Interfaces;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;

using Microsoft.EntityFrameworkCore;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Database
{
    public class ConstructionSiteDbService : IConstructionSiteDbService
    {
        private readonly CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> _commonDbContextFactory;
        private readonly ILogger _logger;

        public ConstructionSiteDbService(CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> commonDbContextFactory, ILogger logger)
        {
            _commonDbContextFactory = commonDbContextFactory;
            _logger = logger;
        }

        /// <summary>
        /// Returns an empty list when the table has no rows and null when loading throws, so
        /// callers must tell these two cases apart.
        /// </summary>
        public async Task<IList<ConstructionSiteEntity>> GetAllAsync(Func<ConstructionSiteEntity, bool> func = null)
        {
            try
            {
                await using (var context = _commonDbContextFactory.Create())
                {
                    // The filter is a delegate, not an expression, so it runs in memory after
                    // every site and bridator road have been loaded.
                    return func != null
                        ? (await context.ConstructionSites.Include(c => c.Road)
                            .ToListAsync())
                            .Where(func)
                            .ToList()
                        : (await context.ConstructionSites.Include(c => c.Road).ToListAsync());
                }
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
                return null;
            }
        }

        public async Task OverrideAllAsync(IEnumerable<ConstructionSiteEntity> constructionSites)
        {
            try
            {
                // A null or empty input returns at once, so the stored sites are kept rather than
                // cleared to an empty table.
                if (constructionSites == null || !constructionSites.Any())
                {
                    return;
                }

                await using (var context = _commonDbContextFactory.Create())
                await using (var transaction = await context.Database.BeginTransactionAsync())
                {
                    // Delete and insert run in one transaction, so a failed insert leaves the
                    // existing rows in place.
                    if (context.ConstructionSites.Any())
                    {
                        // Every existing row is loaded into memory so it can be handed to the bulk
                        // delete.
                        await context.BulkDeleteAsync(context.ConstructionSites.ToList());
                    }

                    await context.BulkInsertAsync(constructionSites.ToList());

                    await context.SaveChangesAsync();
                    // The delete and the insert become visible together only at this commit.
                    await transaction.CommitAsync();
                }
            }
            catch (Exception e)
            {
                // If an exception skips the commit, disposing the transaction undoes the delete,
                // and the error is logged but not rethrown.
                _logger.Error(e.Message, e);
            }
        }
    }
}
