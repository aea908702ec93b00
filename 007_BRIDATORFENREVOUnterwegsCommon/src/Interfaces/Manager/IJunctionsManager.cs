/*
 * Junctions can be downloaded and stored, or read back as JunctionModel from the cache or from the
 * database.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    public interface IJunctionsManager
    {
        Task DownloadAndStoreJunctionsAsync();

        Task<IEnumerable<JunctionModel>> GetJunctionsFromCacheAsync();

        Task<IEnumerable<JunctionModel>> GetJunctionsFromDbAsync();
    }
}
