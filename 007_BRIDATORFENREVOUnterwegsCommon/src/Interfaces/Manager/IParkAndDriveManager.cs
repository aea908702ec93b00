/*
 * Park-and-drive data is downloaded and stored, fetched, or read from and written to a cache. The
 * cache calls share an optional name that defaults to null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    public interface IParkAndDriveManager
    {
        Task DownloadAndStoreParkAndDriveAsync();

        Task<IEnumerable<ParkAndDriveModel>> GetParkAndDriveAsync();

        Task<IEnumerable<ParkAndDriveModel>> GetParkAndDriveFromCacheAsync(string name = null);

        /// <summary>
        /// Unlike its cache getter, this store call is synchronous.
        /// </summary>
        void StoreParkAndDriveInCache(IEnumerable<ParkAndDriveModel> parkAndDriveModels, string name = null);
    }
}
