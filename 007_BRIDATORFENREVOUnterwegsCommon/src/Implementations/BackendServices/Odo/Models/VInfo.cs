/*
 * Holds one information message read from JSON: a headline, text, publisher, URL and nullable
 * priority.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models
{
    /// <summary>
    /// VInfo
    /// </summary>
    public class VInfo
    {
        [JsonProperty("checksum")]
        public long? Checksum { get; set; }

        [JsonProperty("headline")]
        public string Headline { get; set; }

        [JsonProperty("id")]
        public long? Id { get; set; }

        [JsonProperty("publisher")]
        public string Publisher { get; set; }


        /// <summary>
        /// Priority is null when the key is missing, not 0.
        /// </summary>
        [JsonProperty("priority")]
        public int? Priority { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }

        /// <summary>
        /// UpdateTime and Validrange stay raw strings and are not parsed as dates or ranges.
        /// </summary>
        [JsonProperty("updatetime")]
        public string UpdateTime { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("validrange")]
        public string Validrange { get; set; }
    }
}
