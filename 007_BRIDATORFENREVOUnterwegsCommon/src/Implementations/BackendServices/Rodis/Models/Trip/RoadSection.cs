using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip
{
    /// <summary>
    /// Road stretch on the route given by kilometre marks; either end may be absent.
    /// </summary>
    public class RoadSection
    {
        [JsonProperty("road")]
        public string Road { get; private set; }

        [JsonProperty("direction")]
        public string Direction { get; private set; }

        [JsonProperty("from_km")]
        public double? FromKm { get; private set; }

        [JsonProperty("to_km")]
        public double? ToKm { get; private set; }
    }
}
