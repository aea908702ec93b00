/*
 * Manages RouteModel items: fetch, cached fetch, save, delete and bulk update. It also checks
 * whether a destination is used by any route, compares road section lists, syncs push definitions,
 * and updates arrival times.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    public interface IRouteManager
    {
        Task DeleteRouteAsync(RouteModel model);

        Task<IEnumerable<RouteModel>> GetRoutesAsync();

        Task<IEnumerable<RouteModel>> GetRoutesFromCacheAsync();

        Task<bool> IsDestinationUsedInRoutes(DestinationModel destination);

        /// <summary>
        /// This call is synchronous and takes two List&lt;RoadSectionModel&gt; arguments rather
        /// than routes.
        /// </summary>
        bool CompareRoadSections(List<RoadSectionModel> roadSections1, List<RoadSectionModel> roadSections2);

        Task SaveRouteAsync(RouteModel model);

        Task SyncRoutePushDefinitionsAsync();

        /// <summary>
        /// The ITripManager is passed in for each call rather than held. updateDestinations
        /// defaults to false.
        /// </summary>
        Task UpdateArrivalTimeAsync(RouteModel route, ITripManager tripManager, bool updateDestinations = false);

        Task UpdateRoutesAsync(IEnumerable<RouteModel> model);
    }
}
