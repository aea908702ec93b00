/*
 * Stores HomeBlockItemModel directly rather than an entity type. AddOrUpdateAsync takes a batch,
 * and GetAsync requires a predicate because func has no default.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database
{
    public interface IHomeBlockDbService
    {
        Task AddOrUpdateAsync(IEnumerable<HomeBlockItemModel> homeBlocks);

        Task<IList<HomeBlockItemModel>> GetAsync(Func<HomeBlockItemModel, bool> func);
    }
}
