using BRIDATOR.FENREVO.Unterwegs.Common.Enums;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip
{
    /// <summary>
    /// Input for the trip call. TravelType is sent as bridator integer value.
    /// </summary>
    public class TripRequest
    {
        public TravelType TravelType { get; set; }
        public double OriginLatitude { get; set; }
        public double OriginLongitude { get; set; }
        public double DestinationLatitude { get; set; }
        public double DestinationLongitude { get; set; }
    }
}
