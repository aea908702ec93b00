/*
 * Reads and replaces the stored park-and-ride sites, using a context created by the injected
 * factory for each call. A read returns every site, or the subset a caller's predicate accepts.
 * The replace path swaps the table's full contents within one transaction. Errors are logged
 * rather than thrown. A failed read returns null, and a failed replace leaves the earlier sites in
 * place without telling the caller.
 */
using EFCore.BulkExtensions;
using BRIDATOR.FENREVO.CommonLibraries.Database.Interfaces;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;
using Microsoft.EntityFrameworkCore;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Database
{
    public class ParkAndDriveDbService : IParkAndDriveDbService
    {
        private readonly CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> _commonDbContextFactory;
        private readonly ILogger _logger;

        /// <summary>
        /// The logger comes before the factory here, unlike the parameter order in the news
        /// service.
        /// </summary>
        public ParkAndDriveDbService(
            ILogger logger,
            CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> commonDbContextFactory)
        {
            _logger = logger;
            _commonDbContextFactory = commonDbContextFactory;
        }

        /// <inheritdoc />
        public async Task<IList<ParkAndDriveEntity>> GetAsync(Func<ParkAndDriveEntity, bool> func = null)
        {
            try
            {
                // A new context per call means no tracked entities or state are shared between
                // calls on this service.
                await using var context = _commonDbContextFactory.Create();

                // Each site is loaded with bridator Road; the delegate filter runs in memory after
                // loading all rows, so it can read Road, and a null filter returns everything.
                return func != null
                    ? (await context.ParkAndRide.Include(pnr => pnr.Road).ToListAsync()).Where(func).ToList()
                    : await context.ParkAndRide.Include(pnr => pnr.Road).ToListAsync();
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
                // Null marks a failure. An empty list means only that no site matched or the table
                // is empty.
                return null;
            }
        }

        /// <inheritdoc />
        public async Task OverrideAllAsync(IEnumerable<ParkAndDriveEntity> parkAndDriveEntities)
        {
            try
            {
                // Null or empty input exits before any database work, so passing no sites never
                // empties the table.
                if (parkAndDriveEntities is null || !parkAndDriveEntities.Any())
                {
                    return;
                }

                await using var context = _commonDbContextFactory.Create();
                await using var transaction = await context.Database.BeginTransactionAsync();

                // When the table is already empty, the full load and bulk delete are skipped.
                if (context.ParkAndRide.Any())
                {
                    // Rows are deleted before inserting inside one transaction, so a failed insert
                    // rolls back and keeps the stored sites.
                    await context.BulkDeleteAsync(context.ParkAndRide.ToList());
                }

                // The given sites are written as they are. Any Road values they carry depend on
                // how the bulk insert treats navigation properties.
                await context.BulkInsertAsync(parkAndDriveEntities.ToList());
                await context.SaveChangesAsync();
                await transaction.CommitAsync();
            }
            catch (Exception e)
            {
                // Logged and swallowed. The uncommitted transaction is disposed on the way out,
                // which rolls back any delete already sent.
                _logger.Error(e.Message, e);
            }
        }
    }
}
