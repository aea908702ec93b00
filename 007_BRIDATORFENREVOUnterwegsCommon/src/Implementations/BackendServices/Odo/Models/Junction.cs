/*
 * Represents a highway junction from OdoService.GetJunctionsAsync. It holds a kilometre position
 * and coordinates, the road, a name and a type, plus one ramp flag per direction and ramp kind.
 * The ramp flags read false when absent. Name, RoadName and Type are filled from the
 * junction_name, road and junction_type keys.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models
{
    public class Junction
    {
        [JsonProperty("direction")]
        public int? Direction { get; set; }

        [JsonProperty("direction_1_ramp_off")]
        public bool Direction1RampOff { get; set; }

        [JsonProperty("direction_1_ramp_on")]
        public bool Direction1RampOn { get; set; }

        [JsonProperty("direction_2_ramp_off")]
        public bool Direction2RampOff { get; set; }

        [JsonProperty("direction_2_ramp_on")]
        public bool Direction2RampOn { get; set; }

        [JsonProperty("km")]
        public double? Km { get; set; }

        [JsonProperty("latitutde")]
        public double? Latitude { get; set; }

        [JsonProperty("longitude")]
        public double? Longitude { get; set; }

        [JsonProperty("junction_name")]
        public string Name { get; set; }

        [JsonProperty("road_id")]
        public int? RoadId { get; set; }

        [JsonProperty("road")]
        public string RoadName { get; set; }

        [JsonProperty("junction_type")]
        public string Type { get; set; }
    }
}
