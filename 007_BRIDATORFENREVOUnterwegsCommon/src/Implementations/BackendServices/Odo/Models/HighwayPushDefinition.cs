/*
 * Extends BasePushDefinition with a highway section: road id, direction, a kilometre range, and
 * start and end junction coordinates. The JSON keys junction_from and junction_to map onto the
 * Origin and Destination properties. OdoService.GetPushDefinitionsForHighwaysAsync returns lists
 * of this type.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models
{
    public class HighwayPushDefinition : BasePushDefinition
    {
        [JsonProperty("direction")]
        public int? Direction { get; set; }

        [JsonProperty("junction_to_latitude")]
        public double? JunctionDestinationLatitude { get; set; }

        [JsonProperty("junction_to_longitude")]
        public double? JunctionDestinationLongitude { get; set; }

        [JsonProperty("junction_from_latitude")]
        public double? JunctionOriginLatitude { get; set; }

        [JsonProperty("junction_from_longitude")]
        public double? JunctionOriginLongitude { get; set; }

        [JsonProperty("km_from")]
        public double? KilometerFrom { get; set; }

        [JsonProperty("km_to")]
        public double? KilometerTo { get; set; }

        [JsonProperty("road_id")]
        public long? RoadId { get; set; }
    }
}
