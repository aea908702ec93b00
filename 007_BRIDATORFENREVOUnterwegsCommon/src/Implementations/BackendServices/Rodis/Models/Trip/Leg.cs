using Newtonsoft.Json;
using System.Collections.Generic;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip.PointOfIntereset;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip
{
    /// <summary>
    /// One part of a trip. Times are kept as the strings the backend sends.
    /// </summary>
    public class Leg
    {
        [JsonProperty("arrival_time")]
        public string ArrivalTime { get; private set; }

        [JsonProperty("coordinates")]
        public IList<Coordinates> Coordinates { get; private set; }

        [JsonProperty("departure_time")]
        public string DepartureTime { get; private set; }

        [JsonProperty("destination")]
        public Location Destination { get; private set; }

        [JsonProperty("events")]
        public IList<Event> Events { get; private set; }

        /// <summary>
        /// Nullable, so a missing length stays distinguishable from zero.
        /// </summary>
        [JsonProperty("length_in_meters")]
        public double? LengthInMeters { get; private set; }

        [JsonProperty("origin")]
        public Location Origin { get; private set; }

        [JsonProperty("points_of_interest")]
        public IList<PointOfInterest> PointsOfInterest { get; private set; }

        /// <summary>
        /// Non-nullable, so a missing value deserialises to the enum's default.
        /// </summary>
        [JsonProperty("travel_type")]
        public TravelType TravelType { get; private set; }
    }
}
