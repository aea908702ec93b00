using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip
{
    /// <summary>
    /// Traffic event reported along a leg, with an optional position.
    /// </summary>
    public class Event
    {
        [JsonProperty("message_type")]
        public string MessageType { get; private set; }

        [JsonProperty("name")]
        public string Name { get; private set; }

        [JsonProperty("description")]
        public string Description { get; private set; }

        [JsonProperty("location")]
        public Coordinates Location { get; private set; }
    }
}
