/*
 * DownloadAndStoreRoadsAsync defaults withLastModifiedToken to true, whereas
 * IOdoService.GetRoadsAsync defaults it to false. Roads are looked up by integer external ids.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    public interface IRoadsManager
    {
        Task DownloadAndStoreRoadsAsync(bool withLastModifiedToken = true);

        Task<IEnumerable<RoadModel>> GetRoadsById(IEnumerable<int> externalIds);
    }
}
