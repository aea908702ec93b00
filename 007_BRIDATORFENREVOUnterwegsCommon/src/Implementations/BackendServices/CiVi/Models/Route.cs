/*
 * A CiVi route between two locations; start and finish are held as id strings rather than nested
 * objects, and Type is free text.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.CiVi.Models
{
    public class Route
    {
        [JsonProperty(PropertyName = "route_id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "location_finish")]
        public string LocationFinishId { get; set; }

        [JsonProperty(PropertyName = "location_start")]
        public string LocationStartId { get; set; }

        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }
    }
}
