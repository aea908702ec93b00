/*
 * Persists a traffic message for the TrafficMessages table: ids and version, event and impact
 * texts, a closure flag, a kilometre span with coordinates, advice texts, a road link and timing.
 * UpdateTime and ValidityFrom are strings, so no parsing happens here.
 */
using BRIDATOR.FENREVO.CommonLibraries.Database.Models;
using System.ComponentModel.DataAnnotations.Schema;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities
{
    [Table("TrafficMessages")]
    public class TrafficMessageEntity : BaseEntity
    {
        public long AmId { get; set; }

        public long AmVersion { get; set; }

        public string Direction { get; set; }

        public string DirectionTxt { get; set; }

        public string DiversionTxt { get; set; }

        public long EventAmId { get; set; }

        public string EventTxt { get; set; }

        public string Icon { get; set; }

        public string ImpactPrimaryTxt { get; set; }

        public string ImpactSecondaryTxt { get; set; }

        public bool IsTotalClosure { get; set; }

        /// <summary>
        /// Uses the same from/to kilometre layout with coordinates as roadworks, but without a
        /// center point.
        /// </summary>
        public double KmFrom { get; set; }

        public double KmFromLatitude { get; set; }

        public double KmFromLongitude { get; set; }

        public double KmTo { get; set; }

        public double KmToLatitude { get; set; }

        public double KmToLongitude { get; set; }

        public string KmTxt { get; set; }

        public string MessageId { get; set; }

        public string MessageTxt { get; set; }

        /// <summary>
        /// PrognosisDuration is a long whose unit this type does not state.
        /// </summary>
        public long PrognosisDuration { get; set; }

        public string RecommendationTxt { get; set; }

        public string ReroutingTxt { get; set; }

        /// <summary>
        /// Road navigation with a nullable external id, so a message can be stored without a road.
        /// </summary>
        public RoadModel Road { get; set; }

        public int? RoadExternalId { get; set; }

        public string Source { get; set; }

        public string TunnelClosureTxt { get; set; }

        public string TypeEvent { get; set; }

        public string TypeEventDetails { get; set; }

        public string UpdateTime { get; set; }

        public string ValidityFrom { get; set; }

        public string WebcamIds { get; set; }
    }
}
