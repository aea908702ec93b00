using BRIDATOR.FENREVO.Unterwegs.Common.Enums;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Helpers
{
    /// <summary>
    /// Keys of cached trips.
    /// </summary>
    public static class TripHelper
    {
        /// <summary>
        /// A hash code of origin, destination and travel type that is the same in every run.
        /// </summary>
        public static int GetHashCodeForTrip(double originLatitude, double originLongitude, double destinationLatitude, double destinationLongitude, TravelType travelType)
        {
            unchecked
            {
                var hash = 17;
                hash = hash * 31 + originLatitude.GetHashCode();
                hash = hash * 31 + originLongitude.GetHashCode();
                hash = hash * 31 + destinationLatitude.GetHashCode();
                hash = hash * 31 + destinationLongitude.GetHashCode();
                return hash * 31 + (int)travelType;
            }
        }
    }
}
