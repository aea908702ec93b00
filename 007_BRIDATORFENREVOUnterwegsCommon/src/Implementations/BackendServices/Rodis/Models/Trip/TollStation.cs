using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip
{
    /// <summary>
    /// Toll station on a route. Either field may be absent in the response.
    /// </summary>
    public class TollStation
    {
        [JsonProperty("id")]
        public int? Id { get; private set; }

        [JsonProperty("route_id")]
        public string RouteId { get; private set; }
    }
}
