/*
 * Reads and replaces the stored set of charging stations and their charging points. GetAsync loads
 * every station with its points and can filter them in memory. OverrideAllAsync runs in one
 * transaction: it deletes all stations, numbers the incoming ones from zero, and bulk-inserts the
 * stations and then their points, linked by that number. Failures in either method are logged
 * through the logger proxy and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EFCore.BulkExtensions;
using BRIDATOR.FENREVO.CommonLibraries.Database.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;
using Microsoft.EntityFrameworkCore;
using Xamarin.Forms.Internals;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Database
{
    public class EChargingStationDbService : IEChargingStationDbService
    {
        private readonly CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> _commonDbContext;
        private readonly ILoggerProxy _logger;

        public EChargingStationDbService(ILoggerProxy logger, CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> commonDbContext)
        {
            _logger = logger;
            _commonDbContext = commonDbContext;
        }

        public async Task<IList<EChargingStationEntity>> GetAsync(Func<EChargingStationEntity, bool> func = null)
        {
            try
            {
                await using var context = _commonDbContext.Create();
                // The optional filter is a delegate applied after all stations and their points
                // are loaded, so it only narrows the returned list.
                IQueryable<EChargingStationEntity> query = context.EChargingStations
                    .Include(w => w.ChargingPoints);
                var chargingPoints = await query.ToListAsync();
                if (func != null)
                    chargingPoints = chargingPoints.Where(func).ToList();

                return chargingPoints;
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
                // Null signals a failure, while an empty table yields an empty list.
                return null;
            }
        }

        public async Task OverrideAllAsync(IEnumerable<EChargingStationEntity> eChargingStations)
        {
            try
            {
                await using var context = _commonDbContext.Create();
                await using var transaction = await context.Database.BeginTransactionAsync();
                // Clears the table before inserting, so the new set replaces everything; a failure
                // after this point rolls the whole replacement back.
                if (context.EChargingStations.Any())
                    await context.BulkDeleteAsync(context.EChargingStations.ToList());

                // UniqueId is reassigned from zero in input order, skipping nulls, so any values
                // the caller set are overwritten: for stations A, null, B, A gets 0 and B gets 1.
                var uniqueId = 0;
                var parsedChargingStations = new List<EChargingStationEntity>();
                var chargingPoints = new List<ChargingPointEntity>();
                foreach (var chargingStation in eChargingStations)
                {
                    if (chargingStation is null) continue;
                    chargingStation.UniqueId = uniqueId++;

                    // A station with a null point list contributes no points, and null entries are
                    // dropped. Each remaining point gets its station's number as its link and is
                    // gathered for a separate bulk insert.
                    chargingStation.ChargingPoints?.Where(chargingPoint => !(chargingPoint is null))
                        .ForEach(chargingPoint =>
                        {
                            chargingPoint.EChargingStationUniqueId = chargingStation.UniqueId;
                            chargingPoints.Add(chargingPoint);
                        });
                    parsedChargingStations.Add(chargingStation);
                }

                // Stations are inserted before their points so that the number each point refers
                // to already exists.
                await context.BulkInsertAsync(parsedChargingStations);
                await context.BulkInsertAsync(chargingPoints);

                await context.SaveChangesAsync();
                await transaction.CommitAsync();
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
            }
        }
    }
}
