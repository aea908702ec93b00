/*
 * Plans trips between two DestinationModel values for a TravelType. It can also return a
 * TripCacheModel that is looked up synchronously by the same three inputs.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    public interface ITripManager
    {
        /// <summary>
        /// The bool options all default to false, and the CancellationToken sits between them.
        /// Setting updateDestinationFrom or updateDestinationTo therefore needs named arguments or
        /// an explicit token.
        /// </summary>
        Task<IList<TripModel>> GetTripAsync(DestinationModel destinationFrom, DestinationModel destinationTo, TravelType travelType, bool onlyTravelTime = false, CancellationToken cancellationToken = default, bool updateDestinationFrom = false, bool updateDestinationTo = false);

        TripCacheModel GetTripFromCache(DestinationModel destinationFrom, DestinationModel destinationTo, TravelType travelType);
    }
}
