using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.EmergencyInfo.Adapter.Model
{
    /// <summary>
    /// Flat status payload read by the adapter; bridator status field decides whether the notice is
    /// enabled.
    /// </summary>
    public class EmergencyInfoDtoModel
    {
        [JsonProperty("platform")]
        public string Platform { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
