/*
 * Serves charging stations as EChargingStationModel. It can download and store them, search around
 * a location, read and write a cache with an optional name, and filter any given sequence with a
 * QueryBuilder.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    public interface IEChargingStationManager
    {
        Task DownloadAndStoreEChargingStationsAsync();

        /// <summary>
        /// radius defaults to 0, and filter defaults to the default value of
        /// QueryBuilder&lt;EChargingStationModel&gt;.
        /// </summary>
        Task<IEnumerable<EChargingStationModel>> GetClosestEChargingStationsAsync(LocationModel location, int radius = 0, QueryBuilder<EChargingStationModel> filter = default);

        Task<IEnumerable<EChargingStationModel>> GetEChargingStationsFromCacheAsync(string name = null);

        void StoreEChargingStationInCache(IEnumerable<EChargingStationModel> eChargingStationModels, string name = null);

        /// <summary>
        /// This call is synchronous and takes the stations as an argument, so it can filter a list
        /// that was already fetched.
        /// </summary>
        IEnumerable<EChargingStationModel> ExecuteSearch(IEnumerable<EChargingStationModel> chargingStations, QueryBuilder<EChargingStationModel> filter);
    }
}
