/*
 * Reads and replaces the stored traffic messages through a CommonDbContext that the injected
 * factory creates fresh for each call. GetAllAsync loads every message together with its Road and
 * can filter the result in memory. OverrideAllAsync swaps the whole table for a new set inside one
 * transaction, using the EFCore.BulkExtensions bulk operations. Both methods catch every
 * exception, log its message through the injected logger and do not rethrow.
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
    public class TrafficMessageDbService : ITrafficMessageDbService
    {
        #region Private fields

        /// <summary>
        /// Factory for short-lived contexts; each public method creates its own context and
        /// disposes it before returning.
        /// </summary>
        private readonly CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> _commonDbContextFactory;
        private readonly ILogger _logger;

        #endregion

        #region Constructors
        public TrafficMessageDbService(CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> commonDbContextFactory, ILogger logger)
        {
            _commonDbContextFactory = commonDbContextFactory;
            _logger = logger;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// The optional predicate receives fully loaded entities, so it can test Road properties
        /// too.
        /// </summary>
        public async Task<IList<TrafficMessageEntity>> GetAllAsync(Func<TrafficMessageEntity, bool> func = null)
        {
            try
            {
                await using var context = _commonDbContextFactory.Create();

                // A Func predicate cannot be translated to SQL, so it is evaluated on the
                // client against every loaded message.
                var traffics = await context.TrafficMessages.Include(t => t.Road).ToListAsync();

                return func != null ? traffics.Where(func).ToList() : traffics;
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
                // Callers get null on any failure but an empty list when the table is simply
                // empty, so the two outcomes can be told apart.
                return null;
            }
        }

        public async Task OverrideAllAsync(IEnumerable<TrafficMessageEntity> traffics)
        {
            try
            {
                // An empty or null input returns early, so this method can never be used to clear
                // the table.
                if (traffics is null || !traffics.Any())
                {
                    return;
                }

                await using var context = _commonDbContextFactory.Create();
                await using var transaction = await context.Database.BeginTransactionAsync();

                // Delete and insert run in one transaction; if the insert fails the delete is
                // rolled back.
                if (context.TrafficMessages.Any())
                {
                    // Every existing row is loaded into memory first, because the bulk delete
                    // takes a list of entities.
                    await context.BulkDeleteAsync(context.TrafficMessages.ToList());
                }

                await context.BulkInsertAsync(traffics.ToList());
                await context.SaveChangesAsync();
                await transaction.CommitAsync();
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }

        #endregion
    }
}
