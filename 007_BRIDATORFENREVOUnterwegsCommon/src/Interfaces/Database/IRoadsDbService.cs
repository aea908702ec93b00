/*
 * Stores RoadModel items, not entities. AddOrUpdateAsync takes a batch whose parameter is named
 * webCameras, and GetAsync takes an optional predicate that defaults to null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database
{
    public interface IRoadsDbService
    {
        Task AddOrUpdateAsync(IEnumerable<RoadModel> webCameras);

        Task<IList<RoadModel>> GetAsync(Func<RoadModel, bool> func = null);
    }
}
