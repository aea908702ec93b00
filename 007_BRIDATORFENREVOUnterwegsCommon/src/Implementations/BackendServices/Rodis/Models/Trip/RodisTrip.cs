using Newtonsoft.Json;
using System.Collections.Generic;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip
{
    /// <summary>
    /// One route option returned by the trip call. Delay and travel time are unparsed strings.
    /// </summary>
    public class RodisTrip
    {
        [JsonProperty("expected_delay")]
        public string ExpectedDelay { get; private set; }

        /// <summary>
        /// A missing field deserialises as false.
        /// </summary>
        [JsonProperty("toll_required")]
        public bool IsTollRequired { get; private set; }

        [JsonProperty("legs")]
        public IList<Leg> Legs { get; private set; }

        [JsonProperty("original_route_coordinates")]
        public IList<LocationCoordinates> OriginalRouteCoordinates { get; private set; }

        [JsonProperty("original_route_gip_link_ids")]
        public IList<string> OriginalRouteGipLinkIds { get; private set; }

        [JsonProperty("road_sections")]
        public IList<RoadSection> RoadSections { get; private set; }

        [JsonProperty("toll_stations")]
        public IList<TollStation> TollStations { get; private set; }

        [JsonProperty("travel_time")]
        public string TravelTime { get; private set; }
    }
}
