/*
 * Reads ParkAndDriveEntity items with an optional predicate that defaults to null.
 * OverrideAllAsync takes the whole sequence, whose parameter is named parkAndRideEntities.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database
{
    public interface IParkAndDriveDbService
    {
        Task<IList<ParkAndDriveEntity>> GetAsync(Func<ParkAndDriveEntity, bool> func = null);

        Task OverrideAllAsync(IEnumerable<ParkAndDriveEntity> parkAndRideEntities);
    }
}
