/*
 * Holds one travel-time record read from JSON by Newtonsoft.Json: a road section given by road id
 * and kilometre range, with a value and a text for each of two directions, plus the points of
 * interest on its left and right. All properties are nullable or strings, so missing keys leave
 * null and never throw.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models
{
    public class TravelTime {
       
        [JsonProperty("area")]
        public string Area { get; set; }


        [JsonProperty("checksum")]
        public long? Checksum { get; set; }


        /// <summary>
        /// Direction is a nullable number, separate from the two per-direction texts and values
        /// below.
        /// </summary>
        [JsonProperty("direction")]
        public long? Direction { get; set; }


        [JsonProperty("direction_1_text")]
        public string Direction1Text { get; set; }


        [JsonProperty("direction_2_text")]
        public string Direction2Text { get; set; }


        [JsonProperty("emergency_info")]
        public string EmergencyInfo { get; set; }

        /// <summary>
        /// Id and RoadId are long? here, where several other models use string ids or int? road
        /// ids.
        /// </summary>
        [JsonProperty("id")]
        public long? Id { get; set; }

        [JsonProperty("info_type")]
        public string InfoType { get; set; }


        [JsonProperty("km_from")]
        public double? KmFrom { get; set; }


        [JsonProperty("km_to")]
        public double? KmTo { get; set; }


        [JsonProperty("latitude")]
        public double? Latitude { get; set; }


        [JsonProperty("longitude")]
        public double? Longitude { get; set; }


        /// <summary>
        /// Each side gives a POI and its type as two text fields, with no link between them
        /// enforced.
        /// </summary>
        [JsonProperty("poi_left")]
        public string PoiLeft { get; set; }


        [JsonProperty("poi_left_type")]
        public string PoiLeftType { get; set; }

       
        [JsonProperty("poi_right")]
        public string PoiRight { get; set; }


        [JsonProperty("poi_right_type")]
        public string PoiRightType { get; set; }


        [JsonProperty("road_id")]
        public long? RoadId { get; set; }


        [JsonProperty("title_text")]
        public string TitleText { get; set; }


        [JsonProperty("travel_type")]
        public string TravelType { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }


        /// <summary>
        /// UpdateTime is kept as the raw string and never parsed.
        /// </summary>
        [JsonProperty("updatetime")]
        public string UpdateTime { get; set; }

      
        /// <summary>
        /// The direction 1 and direction 2 values pair with Direction1Text and Direction2Text, and
        /// either may be null independently.
        /// </summary>
        [JsonProperty("value_direction_1")]
        public double? ValueDirection1 { get; set; }


        [JsonProperty("value_direction_2")]
        public double? ValueDirection2 { get; set; }
    }
}
