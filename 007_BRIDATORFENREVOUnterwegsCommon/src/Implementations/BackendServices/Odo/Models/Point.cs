/*
 * Describes one charging point: its connector, its authentication mode, its EVSE id, a nullable
 * capacity in kWh, and the POI id and source it belongs to.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models
{
    public class Point
    {
        [JsonProperty("authentication_mode")]
        public string AuthenticationMode { get; set; }

        [JsonProperty("capacity_kwh")]
        public double? CapacityKwh { get; set; }

        [JsonProperty("connector_type")]
        public string ConnectorType { get; set; }

        [JsonProperty("evse_id")]
        public string EvseId { get; set; }

        [JsonProperty("poi_id")]
        public string PoiId { get; set; }

        [JsonProperty("poi_source")]
        public string PoiSource { get; set; }
    }
}
