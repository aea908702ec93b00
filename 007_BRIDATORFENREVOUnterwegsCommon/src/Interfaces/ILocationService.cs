using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.LocationService;
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    public interface ILocationService
    {
        /// <summary>
        /// Both flags default to false, so a plain call may return a cached position with bridator
        /// address.
        /// </summary>
        Task<LocationServiceResult> GetCurrentLocationAsync(
                                        bool onlyCoordinates = false,
                                        bool refreshLocation = false);

        /// <summary>
        /// Gives a fallback result for when no device position is available.
        /// </summary>
        LocationServiceResult GetDefaultLocation();
    }
}
