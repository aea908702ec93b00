using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models
{
    /// <summary>
    /// Adds a route description and bridator start and end coordinates. Every coordinate is nullable
    /// because the backend may leave it out.
    /// </summary>
    public class BaseRoutePushDefinition : BasePushDefinition
    {       
        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("route_destination_latitude")]
        public double? RouteDestinationLatitude { get; set; }

        [JsonProperty("route_destination_longitude")]
        public double? RouteDestinationLongitude { get; set; }

        [JsonProperty("route_origin_latitude")]
        public double? RouteOriginLatitude { get; set; }

        [JsonProperty("route_origin_longitude")]
        public double? RouteOriginLongitude { get; set; }
    }
}
