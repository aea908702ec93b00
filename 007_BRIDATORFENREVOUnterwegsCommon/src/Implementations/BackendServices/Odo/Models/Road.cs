using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models
{
    /// <summary>
    /// Class that represents an Road
    /// </summary>
    public class Road
    {
        #region Properties

        /// <summary>
        /// Background color for symbols in routeplanner format (hex, rrggbb)
        /// </summary>
        [JsonProperty("backgroundcolor_altsign")]
        public string BackgroundColorAltSign { get; private set; }


        /// <summary>
        /// Background color for symbols in routeplanner format (hex, rrggbb)
        /// </summary>
        [JsonProperty("backgroundcolor_sign")]
        public string BackgroundColorSign { get; private set; }

        /// <summary>
        /// Border color for symbols in routeplanner format (hex, rrggbb)
        /// </summary>
        [JsonProperty("border_color_sign")]
        public string BorderColorSign { get; private set; }

        /// <summary>
        /// Quadratsumme fuer Metadaten
        /// </summary>
        [JsonProperty("checksum")]
        public int? Checksum { get; private set; }

        /// <summary>
        /// CountryCode, like the other private-setter properties, is populated only by
        /// deserialization.
        /// </summary>
        [JsonProperty("country_code")]
        public string CountryCode { get; private set; }

        /// <summary>
        /// Offero direction 1
        /// </summary>
        [JsonProperty("direction_1_txt")]
        public string Direction1 { get; set; }


        /// <summary>
        /// Offero direction 2
        /// </summary>
        [JsonProperty("direction_2_txt")]
        public string Direction2 { get; set; }


        /// <summary>
        /// Font color for symbols in routeplanner format (hex, rrggbb)
        /// </summary>
        [JsonProperty("fontcolor_altsign")]
        public string FontcolorAltSign { get; private set; }

        /// <summary>
        /// Font color for symbols in routeplanner format (hex, rrggbb)
        /// </summary>
        [JsonProperty("fontcolor_sign")]
        public string FontColorSign{ get; private set; }


        /// <summary>
        /// Whether the road is a highway
        /// </summary>
        [JsonProperty("is_highway")]
        public bool IsHighway { get; private set; }

        /// <summary>
        /// start kilometer
        /// </summary>
        [JsonProperty("km_from")]
        public decimal? KmFrom { get; private set; }

        /// <summary>
        /// end kilometer
        /// </summary>
        [JsonProperty("km_to")]
        public decimal? KmTo { get; private set; }

        /// <summary>
        /// Id of road with first higher order
        /// </summary>
        [JsonProperty("parent_road_id")]
        public int? ParentRoadId { get; private set; }

        /// <summary>
        /// RoadId is nullable. Lookups by road id must skip roads where the feed left it out.
        /// </summary>
        [JsonProperty("road_id")]
        public int? RoadId { get; private set; }

        /// <summary>
        /// Long designation of service road
        /// </summary>
        [JsonProperty("road_long_txt")]
        public string RoadLongTxt { get; private set; }

        /// <summary>
        /// Short designation of service road
        /// </summary>
        [JsonProperty("road_short_txt")]
        public string RoadShortTxt { get; private set; }

        /// <summary>
        /// Schlussel number of the road
        /// </summary>
        [JsonProperty("road")]
        public string RoadTxt { get; private set; }

        /// <summary>
        /// Shape for symbols in routeplanner format (circle, rect, roundrect, triangle etc.)
        /// </summary>
        [JsonProperty("shape_sign")]
        public string ShapeSign { get; private set; }

        /// <summary>
        /// sort order
        /// </summary>
        [JsonProperty("sort_order")]
        public string SortOrder { get; private set; }



        /// <summary>
        /// last update time
        /// </summary>
        [JsonProperty("updatetime")]
        public string UpdateTime { get; private set; }
        #endregion
    }
}
