using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models
{
    /// <summary>
    /// Search result for a place name. The coordinates are nullable because the backend may omit
    /// them.
    /// </summary>
    public class RodisLocation
    {
        [JsonProperty("id")]
        public string Id { get; private set; }

        [JsonProperty("latitude")]
        public double? Latitude { get; private set; }

        [JsonProperty("longitude")]
        public double? Longitude { get; private set; }

        [JsonProperty("name")]
        public string Name { get; private set; }
    }
}
