/*
 * Declares the Rodis lookups. They turn coordinates into an address, an address string into
 * candidate locations, and a TripRequest into a list of trips. Each result comes inside a
 * ServiceResponse.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Address;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.BackendServices
{
    public interface IRodisService
    {
        /// <summary>
        /// speed and heading are nullable and default to null, which stays distinct from an
        /// explicit 0.
        /// </summary>
        Task<ServiceResponse<RodisAddress>> GetAddressAsync(double latitude, double longitude, double? speed = null, double? heading = null);

        Task<ServiceResponse<IEnumerable<RodisLocation>>> GetLocationAsync(string address);

        /// <summary>
        /// This is the only Rodis call that takes a CancellationToken, which defaults to none.
        /// </summary>
        Task<ServiceResponse<IList<RodisTrip>>> GetTripAsync(TripRequest tripRequest, CancellationToken cancellationToken = default);
    }
}
