/*
 * Reads home blocks through a required predicate and saves a whole list of them in one call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    public interface IHomeBlockManager
    {
        Task<IEnumerable<HomeBlockItemModel>> GetHomeBlocksAsync(Func<HomeBlockItemModel, bool> func);

        Task SaveHomeBlocksAsync(IEnumerable<HomeBlockItemModel> list);
    }
}
