/*
 * Despite the rest-station name, this service reads and overrides ParkingInfoEntity items,
 * filtered by an optional predicate that defaults to null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database
{
    public interface IRestStationsDbService
    {
        Task<IList<ParkingInfoEntity>> GetAsync(Func<ParkingInfoEntity, bool> func = null);

        Task OverrideAllAsync(IEnumerable<ParkingInfoEntity> parkingInfos);
    }
}
