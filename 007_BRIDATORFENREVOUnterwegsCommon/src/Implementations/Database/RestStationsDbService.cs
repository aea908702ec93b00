using EFCore.BulkExtensions;
using Microsoft.EntityFrameworkCore;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.CommonLibraries.Database.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Database
{
    /// <summary>
    /// Service for accesing the RestStations Data Base.
    /// </summary>
    /// <seealso cref="IRestStationsDbService" />
    public class RestStationsDbService : IRestStationsDbService
    {
        private readonly CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> _commonDbContextFactory;
        private readonly ILogger _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="RestStationsDbService"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="commonDbContextFactory">Factory for CommonDbContext.</param>
        public RestStationsDbService(ILogger logger, CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> commonDbContextFactory)
        {
            _logger = logger;
            _commonDbContextFactory = commonDbContextFactory;
        }

        /// <summary>
        /// Gets all parking infos asynchronous.
        /// </summary>
        /// <param name="func">Callback Method for filtering the Result</param>
        /// <returns>List of parking infos</returns>
        public async Task<IList<ParkingInfoEntity>> GetAsync(Func<ParkingInfoEntity, bool> func = null)
        {
            // Stays null when the query throws, so callers get null on failure and an empty list
            // when nothing matches.
            IList<ParkingInfoEntity> result = null;

            try
            {
                await using CommonDbContext context = _commonDbContextFactory.Create();
                IQueryable<ParkingInfoEntity> query =
                    context
                        .ParkingInfos
                        .Include(pi => pi.Road);
                // The filter is an opaque delegate, so EF Core cannot translate it to SQL; it is
                // evaluated on the client after all rows have been loaded.
                result = func != null
                    ? (await query.ToListAsync()).Where(func).ToList()
                    : await query.ToListAsync();
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }

            return result;
        }

        /// <summary>
        /// Overrides all parking infos.
        /// </summary>
        /// <param name="parkingInfos">The parking infos.</param>
        public async Task OverrideAllAsync(IEnumerable<ParkingInfoEntity> parkingInfos)
        {
            try
            {
                // Null or empty input returns early, so existing parking infos are never wiped
                // without a replacement set.
                if(parkingInfos is null || !parkingInfos.Any())
                {
                    return;
                }

                await using CommonDbContext context = _commonDbContextFactory.Create();
                await using var transaction = await context.Database.BeginTransactionAsync();
                // The existing rows are loaded into memory in full and then bulk deleted, so the
                // delete costs grow with the table size.
                if (context.ParkingInfos.Any())
                {
                    // The delete and insert run in one transaction; if the insert throws after the
                    // delete, the transaction is rolled back and the error is only logged.
                    await context.BulkDeleteAsync(context.ParkingInfos.ToList());
                }

                // The bulk operations write directly and bypass the change tracker, so the
                // following SaveChangesAsync has no tracked changes from them.
                await context.BulkInsertAsync(parkingInfos.ToList());
                await context.SaveChangesAsync();
                await transaction.CommitAsync();
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so callers cannot tell whether the override
                // succeeded.
                _logger.Error(ex.Message, ex);
            }
        }
    }
}
