using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip
{
    /// <summary>
    /// Named endpoint of a leg.
    /// </summary>
    public class Location
    {
        [JsonProperty("name")]
        public string Name { get; private set; }

        [JsonProperty("coordinates")]
        public Coordinates Coordinates { get; private set; }
    }
}
