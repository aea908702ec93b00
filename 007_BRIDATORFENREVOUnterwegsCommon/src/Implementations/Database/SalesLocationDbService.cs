using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using EFCore.BulkExtensions;
using BRIDATOR.FENREVO.CommonLibraries.Database.Interfaces;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;
using Microsoft.EntityFrameworkCore;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Database
{
    /// <summary>   A sales location database service. </summary>
    /// <seealso cref="ISalesLocationDbService"/>
    public class SalesLocationDbService : ISalesLocationDbService
    {
        private readonly CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> _commonDbContextFactory;

        private readonly ILogger _logger;

        /// <summary>   Initializes a new instance of the <see cref="SalesLocationDbService"/> class. </summary>
        /// <param name="logger">                   The logger. </param>
        /// <param name="commonDbContextFactory">   The common database context factory. </param>
        public SalesLocationDbService(ILogger logger,
            CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> commonDbContextFactory)
        {
            _logger = logger;
            _commonDbContextFactory = commonDbContextFactory;
        }

        /// <summary>   (Async) get information an asynchronous operation. </summary>
        /// <param name="func"> (Optional) The function. </param>
        /// <returns> A Task&lt;IList&lt;SalesLocationEntity&gt;&gt; </returns>
        public async Task<IList<SalesLocationEntity>> GetAsync(Func<SalesLocationEntity, bool> func = null)
        {
            try
            {
                await using var context = _commonDbContextFactory.Create();
                // The filter is an opaque delegate, not an expression, so EF Core cannot translate
                // it to SQL. The rows are loaded first and the filter is applied on the client.
                var result = await context.SalesLocations.ToListAsync();
                if (func != null)
                {
                    result = result.Where(func).ToList();
                }

                return result;
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }

            // Null signals a failed read, while an empty list means no rows were stored.
            return null;
        }

        /// <summary>   Override all asynchronous. </summary>
        /// <param name="entities"> The entities. </param>
        /// <returns>   An asynchronous result. </returns>
        public async Task OverrideAllAsync(IEnumerable<SalesLocationEntity> entities)
        {
            try
            {
                // An empty or null input leaves the stored sales points untouched, so the table is
                // never cleared without a replacement.
                if (entities?.Any() != true)
                {
                    return;
                }

                await using var context = _commonDbContextFactory.Create();
                await using var transaction = await context.Database.BeginTransactionAsync();
                if (context.SalesLocations.Any())
                {
                    // The bulk delete and insert run outside the change tracker and each writes
                    // directly. Both run in one transaction, so a failed insert after the delete
                    // rolls the delete back.
                    await context.BulkDeleteAsync(context.SalesLocations.ToList());
                }

                await context.BulkInsertAsync(entities.ToList());
                // The bulk calls do not register tracked changes, so this save has nothing to
                // write from them.
                await context.SaveChangesAsync();
                await transaction.CommitAsync();
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }
    }
}
