/*
 * Read-only model of one webcam record; Newtonsoft fills the private setters because each property
 * carries JsonProperty, while other code can only read them.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models
{
    public class WebCam
    {
        [JsonProperty("angle_of_view")]
        public double? AngleOfView { get; private set; }

        [JsonProperty("checksum")]
        public int? Checksum { get; private set; }

        [JsonProperty("direction")]
        public int? Direction { get; private set; }

        [JsonProperty("direction_txt")]
        public string? DirectionTxt { get; private set; }

        [JsonProperty("height")]
        public int? Height { get; private set; }

        /// <summary>
        /// The two flags are plain bool, so a missing key reads as false, unlike the nullable
        /// fields around them that stay null.
        /// </summary>
        [JsonProperty("is_resting_place")]
        public bool IsRestingPlace { get; private set; }

        [JsonProperty("is_snz")]
        public bool IsSnz { get; private set; }

        /// <summary>
        /// Road position as decimal; the coordinates further down are separate WGS84 latitude and
        /// longitude doubles.
        /// </summary>
        [JsonProperty("km")]
        public decimal? Kilometers { get; private set; }

        [JsonProperty("partner_txt")]
        public string? PartnerTxt { get; private set; }

        [JsonProperty("position_txt")]
        public string? PositionTxt { get; private set; }

        [JsonProperty("road_id")]
        public int? RoadId { get; private set; }

        /// <summary>
        /// Kept as the raw string from the payload; no date parsing is done here.
        /// </summary>
        [JsonProperty("updatetime")]
        public string? Updatetime { get; private set; }

        [JsonProperty("url_campic")]
        public string? UrlCampic { get; private set; }

        [JsonProperty("url_singlescreen")]
        public string? UrlSinglescreen { get; private set; }

        [JsonProperty("wcs_id")]
        public string? WcsId { get; private set; }

        [JsonProperty("wgs84_lat")]
        public double? Wgs84Lat { get; private set; }

        [JsonProperty("wgs84_lon")]
        public double? Wgs84Lon { get; private set; }

        [JsonProperty("width")]
        public int? Width { get; private set; }
    }
}
