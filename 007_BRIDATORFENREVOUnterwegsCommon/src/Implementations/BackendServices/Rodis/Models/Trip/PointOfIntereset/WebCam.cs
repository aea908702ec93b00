/*
 * Holds one web-camera entry, built by PointOfInterestConverter when "type" matches this class
 * name. All setters are private, so values come only from Json.NET through JsonProperty.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip.PointOfIntereset
{
    public class WebCam : PointOfInterest
    {
        [JsonProperty("angle_of_view")]
        public double? AngleOfView { get; private set; }

        [JsonProperty("direction")]
        public int? Direction { get; private set; }

        [JsonProperty("direction_txt")]
        public string DirectionTxt { get; private set; }

        [JsonProperty("height")]
        public int? Height { get; private set; }

        /// <summary>
        /// Plain bool: a missing key leaves false, and a JSON null raises a Json.NET serialization
        /// error out of ReadJson, since no null handling is set.
        /// </summary>
        [JsonProperty("is_resting_place")]
        public bool IsRestingPlace { get; private set; }

        [JsonProperty("is_snz")]
        public bool IsSnz { get; private set; }

        /// <summary>
        /// Read as decimal? under the name Kilometers, where the station models use a double? Km.
        /// </summary>
        [JsonProperty("km")]
        public decimal? Kilometers { get; private set; }

        [JsonProperty("partner_txt")]
        public string PartnerTxt { get; private set; }

        [JsonProperty("position_txt")]
        public string PositionTxt { get; private set; }

        [JsonProperty("road_id")]
        public int? RoadId { get; private set; }

        [JsonProperty("url_campic")]
        public string UrlCampic { get; private set; }

        [JsonProperty("url_singlescreen")]
        public string UrlSinglescreen { get; private set; }

        [JsonProperty("wcs_id")]
        public string WcsId { get; private set; }

        /// <summary>
        /// Coordinates come from wgs84_lat and wgs84_lon, not the latitude and longitude keys of
        /// the station models.
        /// </summary>
        [JsonProperty("wgs84_lat")]
        public double? Wgs84Lat { get; private set; }

        [JsonProperty("wgs84_lon")]
        public double? Wgs84Lon { get; private set; }

        [JsonProperty("width")]
        public int? Width { get; private set; }
    }
}
