/*
 * Keeps routes and their trip infos as two separate stores, each with its own add-or-update,
 * delete and unfiltered get-all.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database
{
    public interface IRouteDbService
    {
        Task AddOrUpdateRouteAsync(RouteEntity route);

        Task AddOrUpdateTripInfoAsync(RouteTripInfoEntity entity);

        /// <summary>
        /// A route is deleted by its numeric id. Trip infos are deleted either as one entity or all
        /// together by a string routeId.
        /// </summary>
        Task DeleteRouteAsync(long id);

        Task DeleteTripInfoAsync(RouteTripInfoEntity entity);

        Task DeleteTripInfosAsync(string routeId);

        Task<IList<RouteEntity>> GetRoutesAsync();

        Task<IList<RouteTripInfoEntity>> GetRouteTripInfosAsync();
    }
}
