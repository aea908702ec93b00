using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.LocationService
{
    /// <summary>
    /// The outcome of a location request; Location is never null.
    /// </summary>
    public class LocationServiceResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocationServiceResult"/> class.
        /// </summary>
        public LocationServiceResult(LocationModel location)
        {
            Location = location ?? new LocationModel();
        }

        /// <summary>
        /// True when the location has coordinates.
        /// </summary>
        public bool IsValid => Location.IsValid;

        /// <summary>
        /// True when the location has coordinates and an address.
        /// </summary>
        public bool IsValidWithAddress => Location.IsValidWithAddress;

        /// <summary>
        /// The location found; an empty (invalid) one when none was found.
        /// </summary>
        public LocationModel Location { get; }
    }
}
