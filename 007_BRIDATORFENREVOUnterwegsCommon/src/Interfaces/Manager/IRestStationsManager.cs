/*
 * Serves rest stations as ParkingInfoModel. It can download and store them, fetch them with truck
 * infos, and read or write a cache under an optional name. The cache store call is synchronous.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    public interface IRestStationsManager
    {
        Task DownloadAndStoreRestStationsAsync();

        Task<IEnumerable<ParkingInfoModel>> GetRestStationsFromCacheAsync(string name = null);

        Task<IEnumerable<ParkingInfoModel>> GetRestStationsWithTruckInfosAsync();

        void StoreParkingInfoInCache(IEnumerable<ParkingInfoModel> parkingInfoModels, string name = null);
    }
}
