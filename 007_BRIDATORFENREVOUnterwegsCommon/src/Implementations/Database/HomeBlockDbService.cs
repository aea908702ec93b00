/*
 * Stores and reads home block items, opening a new CommonDbContext from the factory for each call.
 * AddOrUpdateAsync bulk-upserts the given items. GetAsync loads the table and can filter it in
 * memory. Both methods catch any exception, log it through ILogger and do not rethrow it, so
 * callers notice a failure only as a missing effect or a null result.
 */
using EFCore.BulkExtensions;
using BRIDATOR.FENREVO.CommonLibraries.Database.Interfaces;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Database
{
    public class HomeBlockDbService : IHomeBlockDbService
    {

        private readonly CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> _commonDbContextFactory;
        private readonly ILogger _logger;

        public HomeBlockDbService(ILogger logger, CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> commonDbContextFactory)
        {
            _logger = logger;
            _commonDbContextFactory = commonDbContextFactory;
        }

        public async Task AddOrUpdateAsync(IEnumerable<HomeBlockItemModel> homeBlocks)
        {
            try
            {
                // Each call opens and disposes bridator own context, so no tracked state carries over
                // between calls.
                await using (var context = _commonDbContextFactory.Create())
                {
                    // The sequence is enumerated once by ToList. BulkInsertOrUpdateAsync then
                    // inserts rows whose key is not stored yet and updates rows whose key already
                    // exists.
                    await context.BulkInsertOrUpdateAsync(homeBlocks.ToList());
                    await context.SaveChangesAsync();
                }
            }
            catch (Exception exception)
            {
                _logger.Error(exception.Message, exception);
            }
        }

        public async Task<IList<HomeBlockItemModel>> GetAsync(Func<HomeBlockItemModel, bool> func = null)
        {
            try
            {
                await using (var context = _commonDbContextFactory.Create())
                {
                    if (func != null)
                    {
                        // The filter is a delegate, not an expression, so the whole HomeBlocks
                        // table is loaded first and then filtered in memory.
                        var result = (await context.HomeBlocks.ToListAsync()).Where(func).ToList();
                        return result;
                    }
                    else
                    {
                        var result = await context.HomeBlocks.ToListAsync();
                        return result;
                    }
                }
            }
            catch (Exception exception)
            {
                _logger.Error(exception.Message, exception);
                // On failure the result is null, not an empty list, so callers must check for null
                // before they enumerate it.
                return null;
            }
        }
    }
}
