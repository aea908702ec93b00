/*
 * Supplies a default list of home block items as a mutable IList.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System.Collections.Generic;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    public interface IDefaultValueProvider
    {
        IList<HomeBlockItemModel> GetDefaultHomeBlocks();
    }
}
