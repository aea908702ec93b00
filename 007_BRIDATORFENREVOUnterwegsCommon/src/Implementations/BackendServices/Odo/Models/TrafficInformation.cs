using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models
{
    /// <summary>
    /// OSRM-Endpunkt
    /// </summary>
    public class TrafficInformation
    {
        #region Properties
        /// <summary>
        /// Durchschnittsgeschwindigkeit in km/h
        /// </summary>
        [JsonProperty("speed_avg")]
        public int AverageSpeed { get; set; }

        /// <summary>
        /// Durchschnittsgeschwindigkeit in "min/km"
        /// </summary>
        [JsonProperty("speed_txt")]
        public string AverageSpeedText { get; set; }

        /// <summary>
        /// Verlustzeit in "x min bis x.x h"
        /// </summary>
        [JsonProperty("verlustzeit_txt")]
        public string DelayText { get; set; }

        /// <summary>
        /// Verlustzeit in Sekunden
        /// </summary>
        [JsonProperty("verlustzeit_min")]
        public int DelayTime { get; set; }

        /// <summary>
        /// Eindeutiger Datenmodell-Itentifikator der Meldung
        /// </summary>
        [JsonProperty("id")]
        public string MessageId { get; set; }
        #endregion
    }
}
