using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    /// <summary>
    /// Sales locations can be downloaded and stored, and then read back from the cache as
    /// SalesLocationModel.
    /// </summary>
    public interface ISalesLocationsManager
    {
        Task DownloadAndStoreSalesLocationsAsync();

        Task<IEnumerable<SalesLocationModel>> GetSalesLocationsFromCacheAsync();
    }
}
