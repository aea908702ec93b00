/*
 * Holds one roadwork record from the list that OdoService.GetConstructionSitesAsync reads from the
 * roadworks2 path. Newtonsoft.Json fills each property from the snake_case key named in its
 * attribute. A renamed C# property therefore keeps working, while a changed key string breaks the
 * mapping. Numeric and coordinate fields are nullable and stay null when their key is missing or
 * null, and the bools fall back to false. All times are kept as the raw strings the backend sends.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models
{
    public class ConstructionSite
    {
        [JsonProperty("begin_location_text")]
        public string BeginLocationText { get; set; }

        /// <summary>
        /// Nullable long, so a missing checksum reads as null rather than 0; nothing in this model
        /// compares it.
        /// </summary>
        [JsonProperty("checksum")]
        public long? Checksum { get; set; }

        [JsonProperty("direction")]
        public long? Direction { get; set; }

        [JsonProperty("direction_text")]
        public string DirectionText { get; set; }

        [JsonProperty("end_location_text")]
        public string EndLocationText { get; set; }

        [JsonProperty("icon")]
        public string Icon { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("image_most_affected_section")]
        public string ImageMostAffectedSection { get; set; }

        [JsonProperty("is_counter_direction_affected")]
        public bool IsCounterDirectionAffected { get; set; }

        [JsonProperty("is_moving_roadwork")]
        public bool IsMovingRoadwork { get; set; }

        /// <summary>
        /// KmCenter, KmFrom and KmTo each come with their own latitude and longitude pair below.
        /// Any of these nine values may be null independently of the others.
        /// </summary>
        [JsonProperty("km_center")]
        public double? KmCenter { get; set; }

        [JsonProperty("km_center_latitude")]
        public double? KmCenterLatitude { get; set; }

        [JsonProperty("km_center_longitude")]
        public double? KmCenterLongitude { get; set; }

        [JsonProperty("km_from")]
        public double? KmFrom { get; set; }

        [JsonProperty("km_from_latitude")]
        public double? KmFromLatitude { get; set; }

        [JsonProperty("km_from_longitude")]
        public double? KmFromLongitude { get; set; }

        [JsonProperty("km_to")]
        public double? KmTo { get; set; }

        [JsonProperty("km_to_latitude")]
        public double? KmToLatitude { get; set; }

        [JsonProperty("km_to_longitude")]
        public double? KmToLongitude { get; set; }

        [JsonProperty("location_reference_id")]
        public string LocationReferenceId { get; set; }

        /// <summary>
        /// Nothing in the model ties this length to IsMovingRoadwork; each is filled from its own
        /// key.
        /// </summary>
        [JsonProperty("moving_roadwork_length")]
        public long? MovingRoadworkLength { get; set; }

        [JsonProperty("phase_end_time")]
        public string PhaseEndTime { get; set; }

        [JsonProperty("phase_reference_id")]
        public long? PhaseReferenceId { get; set; }

        [JsonProperty("phase_start_time")]
        public string PhaseStartTime { get; set; }

        [JsonProperty("ramp_text")]
        public string RampText { get; set; }

        [JsonProperty("road_id")]
        public int? RoadId { get; set; }

        /// <summary>
        /// The C# name spells out Text while the JSON key is roadwork_duration_txt; the attribute,
        /// not the property name, decides the match.
        /// </summary>
        [JsonProperty("roadwork_duration_txt")]
        public string RoadworkDurationText { get; set; }

        [JsonProperty("roadwork_end_time")]
        public string RoadworkEndTime { get; set; }

        [JsonProperty("roadwork_on_ramp")]
        public bool RoadworkOnRamp { get; set; }

        [JsonProperty("roadwork_reason")]
        public string RoadworkReason { get; set; }

        [JsonProperty("roadwork_reference_id")]
        public long? RoadworkReferenceId { get; set; }

        [JsonProperty("roadwork_start_time")]
        public string RoadworkStartTime { get; set; }

        [JsonProperty("roadwork_text")]
        public string RoadworkText { get; set; }

        [JsonProperty("roadwork_type")]
        public string RoadworkType { get; set; }

        [JsonProperty("roadwork_version")]
        public long? RoadworkVersion { get; set; }

        [JsonProperty("source")]
        public string Source { get; set; }

        [JsonProperty("speed_limit")]
        public int? SpeedLimit { get; set; }

        [JsonProperty("updatetime")]
        public string UpdateTime { get; set; }

        [JsonProperty("vacatable")]
        public bool Vacatable { get; set; }

        [JsonProperty("video_url")]
        public string VideoUrl { get; set; }

        /// <summary>
        /// Filled from the wcsid key as one single string; the model does no splitting into
        /// separate ids.
        /// </summary>
        [JsonProperty("wcsid")]
        public string WebcamIds { get; set; }
    }
}
