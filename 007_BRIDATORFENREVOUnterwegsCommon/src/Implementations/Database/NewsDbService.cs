/*
 * Reads and replaces the stored news rows, using a context created by the injected factory for
 * each call and disposed when the call ends. Reads load the whole table and can filter it in
 * memory. The replace path removes the current rows and writes the new ones in one transaction.
 * Both methods log exceptions instead of throwing, so a caller gets null from a failed read and
 * nothing at all from a failed replace.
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
    public class NewsDbService : INewsDbService
    {
        private readonly CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> _commonDbContextFactory;
        private readonly ILogger _logger;

        public NewsDbService(CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> commonDbContextFactory, ILogger logger)
        {
            _commonDbContextFactory = commonDbContextFactory;
            _logger = logger;
        }

        /// <inheritdoc/>
        public async Task<IList<NewsEntity>> GetAllAsync(Func<NewsEntity, bool> func = null)
        {
            try
            {
                // Disposed when the method leaves, whether by either return or through the catch
                // block.
                await using var context = _commonDbContextFactory.Create();

                // The predicate runs in memory after every row is loaded and is not sent to the
                // database; a filter matching 2 of 50 rows still reads all 50.
                return func != null
                    ? (await context.News.ToListAsync()).Where(func).ToList()
                    : await context.News.ToListAsync();
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
                // Failure returns null rather than an empty list, so callers must tell it apart
                // from an empty table.
                return null;
            }
        }

        /// <inheritdoc/>
        public async Task OverrideAllAsync(IEnumerable<NewsEntity> news)
        {
            try
            {
                // Null or empty input returns before a context is opened, so an empty list never
                // clears the stored news.
                if (news is null || !news.Any())
                {
                    return;
                }

                await using var context = _commonDbContextFactory.Create();
                await using var transaction = await context.Database.BeginTransactionAsync();

                if (context.News.Any())
                {
                    // Delete and insert are separate bulk operations in one transaction, so a failed
                    // insert rolls back the delete.
                    await context.BulkDeleteAsync(context.News.ToList());
                }

                await context.BulkInsertAsync(news.ToList());
                await context.SaveChangesAsync();
                // An exception before this line leaves the transaction uncommitted, and disposing
                // it rolls the changes back.
                await transaction.CommitAsync();
            }
            catch (Exception e)
            {
                // The exception is not rethrown, so the caller cannot tell a rolled-back replace
                // from one that succeeded.
                _logger.Error(e.Message, e);
            }
        }
    }
}
