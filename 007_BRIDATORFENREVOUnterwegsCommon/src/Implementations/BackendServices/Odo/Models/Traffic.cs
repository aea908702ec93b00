using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models
{
    /// <summary>
    /// Deserialized from the traffic event feed. Timestamps such as UpdateTime and ValidityFrom
    /// stay raw strings, so no date parsing happens on read.
    /// </summary>
    public class Traffic
    {
        #region Properties

        /// <summary>
        /// Offero message group identifier
        /// </summary>
        [JsonProperty("am_id")]
        public long? AmId { get; set; }

        /// <summary>
        /// Offero message version identifier
        /// </summary>
        [JsonProperty("am_version")]
        public long? AmVersion { get; set; }

        /// <summary>
        /// Quersumme
        /// </summary>
        [JsonProperty("checksum")]
        public long? Checksum { get; set; }

        /// <summary>
        /// Driving direction(1 = correct, 2 = opposite)
        /// </summary>
        [JsonProperty("direction")]
        public string Direction { get; set; }

        /// <summary>
        /// Verbose description of direction
        /// </summary>
        [JsonProperty("direction_txt")]
        public string DirectionTxt { get; set; }

        /// <summary>
        /// Text on description of lead
        /// </summary>
        [JsonProperty("diversion_txt")]
        public string DiversionTxt { get; set; }

        /// <summary>
        ///   Offero reference for EVT (traffic events)
        /// </summary>
        [JsonProperty("event_am_id")]
        public long? EventAmId { get; set; }

        /// <summary>
        /// Verbose description of EVT from datex events
        /// </summary>
        [JsonProperty("event_txt")]
        public string EventTxt { get; set; }

        /// <summary>
        /// Icon in routenplaner format
        /// </summary>
        [JsonProperty("icon")]
        public string Icon { get; set; }

        /// <summary>
        /// unique id 
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Shortened description of primary effect
        /// </summary>
        [JsonProperty("impact_primary_txt")]
        public string ImpactPrimaryTxt { get; set; }

        /// <summary>
        /// Shortened description of secondary effect
        /// </summary>
        [JsonProperty("impact_secondary_txt")]
        public string ImpactSecondaryTxt { get; set; }

        /// <summary>
        /// Full closure existing
        /// </summary>
        [JsonProperty("is_total_closure")]
        public bool? IsTotalClosure { get; set; }

        /// <summary>
        /// Starting kilometer position
        /// </summary>
        [JsonProperty("km_from")]
        public double? KmFrom { get; set; }

        /// <summary>
        /// Starting kilometer latitude wgs84 coordaintes
        /// </summary>
        [JsonProperty("km_from_latitude")]
        public double? KmFromLatitude { get; set; }

        /// <summary>
        /// Starting kilometer longitude wgs84 coordaintes
        /// </summary>
        [JsonProperty("km_from_longitude")]
        public double? KmFromLongitude { get; set; }

        /// <summary>
        /// Ending kilometer position
        /// </summary>
        [JsonProperty("km_to")]
        public double? KmTo { get; set; }

        /// <summary>
        /// Ending kilometer latitude wgs84 coordaintes
        /// </summary>
        [JsonProperty("km_to_latitude")]
        public double? KmToLatitude { get; set; }

        /// <summary>
        /// ending kilometer lagitude wgs84 coordaintes
        /// </summary>
        [JsonProperty("km_to_longitude")]
        public double? KmToLongitude { get; set; }

        /// <summary>
        /// Osrm coordinates / tile polybase4
        /// </summary>
        [JsonProperty("km_txt")]
        public string KmTxt { get; set; }

        /// <summary>
        /// Datex message
        /// </summary>
        [JsonProperty("message_txt")]
        public string MessageTxt { get; set; }

        /// <summary>
        ///	Predicted duration message (in minutes)
        /// </summary>
        [JsonProperty("prognosis_duration")]
        public long? PrognosisDuration { get; set; }

        /// <summary>
        ///  Generated recommendation
        /// </summary>
        [JsonProperty("recommendation_txt")]
        public string RecommendationTxt { get; set; }

        /// <summary>
        ///	The lead has occupied existing
        /// </summary>
        [JsonProperty("rerouting_txt")]
        public string ReroutingTxt { get; set; }

        /// <summary>
        /// unique id of Ast
        /// </summary>
        [JsonProperty("road_id")]
        public int? RoadId { get; set; }

        /// <summary>
        ///	Datenmodell a = fenrevo I = Iris and V = Vinfo
        /// </summary>
        [JsonProperty("source")]
        public string Source { get; set; }

        /// <summary>
        /// Verbose description of closing
        /// </summary>
        [JsonProperty("tunnel_closure_text")]
        public string TunnelClosureTxt { get; set; }

        /// <summary>
        /// Type of event
        /// </summary>
        [JsonProperty("type_event")]
        public string TypeEvent { get; set; }

        /// <summary>
        /// A detailed error description
        /// </summary>
        [JsonProperty("type_event_details")]
        public string TypeEventDetails { get; set; }

        /// <summary>
        /// Time of last update
        /// </summary>
        [JsonProperty("updatetime")]
        public string UpdateTime { get; set; }

        /// <summary>
        /// Start date
        /// </summary>
        [JsonProperty("validity_from")]
        public string ValidityFrom { get; set; }

        /// <summary>
        ///	Webcam id corresponding to route events
        /// </summary>
        [JsonProperty("wcsid")]
        public string WebcamIds { get; set; }

        #endregion
    }
}
