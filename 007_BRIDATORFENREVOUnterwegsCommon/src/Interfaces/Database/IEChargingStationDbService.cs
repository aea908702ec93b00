/*
 * Reads charging station entities with an optional predicate that defaults to null.
 * OverrideAllAsync receives the full station sequence in one call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database
{
    public interface IEChargingStationDbService
    {
        Task<IList<EChargingStationEntity>> GetAsync(Func<EChargingStationEntity, bool> func = null);

        Task OverrideAllAsync(IEnumerable<EChargingStationEntity> eChargingStations);
    }
}
