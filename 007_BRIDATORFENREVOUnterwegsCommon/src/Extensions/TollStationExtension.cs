using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    /// <summary>
    /// Extension class for converting and mapping toll stations
    /// </summary>
    public static class TollStationExtension
    {
        /// <summary>
        /// Converts the specified toll station to a model.
        /// </summary>
        /// <param name="tollStation">The toll station.</param>
        /// <returns><see cref="TollStationModel"/> containing information about the toll station.</returns>
        public static TollStationModel Convert(this TollStation tollStation)
        {
            // A missing toll station yields null, so callers must skip null entries.
            if (tollStation == null)
            {
                return null;
            }

            // Only the id and route id are kept; any other backend data is dropped.
            return new TollStationModel
            {
                Id = tollStation.Id,
                RouteId = tollStation.RouteId
            };
        }
    }
}
