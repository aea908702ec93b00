using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip
{
    /// <summary>
    /// Position within a trip. Either value may be absent in the response.
    /// </summary>
    public class Coordinates
    {
        [JsonProperty("latitude")]
        public double? Latitude { get; private set; }

        [JsonProperty("longitude")]
        public double? Longitude { get; private set; }
    }
}
