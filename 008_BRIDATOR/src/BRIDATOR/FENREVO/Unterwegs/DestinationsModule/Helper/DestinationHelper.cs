using System;
using System.Linq;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Prism.Ioc;

namespace BRIDATOR.FENREVO.Unterwegs.DestinationsModule.Helper
{
    /// <summary>
    /// Provides static helper methods for destinations
    /// </summary>
    public static class DestinationHelper
    {
        /// <summary>
        /// Determines whether [is destination used in routes] [the specified destination].
        /// </summary>
        /// <param name="destination">The destination.</param>
        /// <returns>
        ///   <c>true</c> if [is destination used in routes] [the specified destination]; otherwise, <c>false</c>.
        /// </returns>
        public static async Task<bool> IsDestinationUsedInRoutes(DestinationModel destination)
        {
            // A null result from the manager is tolerated below and yields false.
            var routes = await RouteManager.GetRoutesAsync();

            // A match on either end counts, so a destination used only as a route's start still
            // returns true; an empty list returns false.
            return routes?.Where(route => route.DestinationFrom.Id == destination.Id ||  route.DestinationTo.Id == destination.Id).Any() == true;
        }
        /// <summary>
        /// Resolved once from the Prism container when the class is first used, so the container
        /// must already hold an IRouteManager by then.
        /// </summary>
        private static readonly IRouteManager RouteManager = ContainerLocator.Container.Resolve<IRouteManager>();
    }
}
