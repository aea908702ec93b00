/*
 * Describes one charging station as returned by OdoService.GetEChargingStationsAsync. Address,
 * contact, opening-hours and operator data arrive as plain strings. The coordinates are nullable
 * doubles that stay null when the backend omits them, and the two bools fall back to false. The
 * station's points come as an array of Point; if the key is missing, the array stays null, so code
 * that iterates it must handle null.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models
{
    public class EChargingStation
    {
        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("free_parking")]
        public bool FreeParking { get; set; }

        [JsonProperty("green_energy")]
        public bool GreenEnergy { get; set; }

        [JsonProperty("label")]
        public string Label { get; set; }

        [JsonProperty("latitude")]
        public double? Latitude { get; set; }

        [JsonProperty("longitude")]
        public double? Longitude { get; set; }

        [JsonProperty("opening_hours_text")]
        public string OpeningHoursText { get; set; }

        [JsonProperty("operator_id")]
        public string OperatorId { get; set; }

        [JsonProperty("organization")]
        public string Organization { get; set; }

        [JsonProperty("points")]
        public Point[] Points { get; set; }

        [JsonProperty("station_id")]
        public string StationId { get; set; }

        [JsonProperty("street")]
        public string Street { get; set; }

        [JsonProperty("telephone")]
        public string Telephone { get; set; }

        [JsonProperty("website")]
        public string Website { get; set; }

        [JsonProperty("zip")]
        public string Zip { get; set; }
    }
}
