/*
 * Declares one asynchronous, parameterless call that returns a sequence of VInfoModel items.
 */
#nullable enable

using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    public interface IVInfoManager
    {
        public Task<IEnumerable<VInfoModel>> GetVInfoAsync();
    }
}
