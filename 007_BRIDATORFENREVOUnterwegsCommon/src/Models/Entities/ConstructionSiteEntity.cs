/*
 * Persists a roadwork for display along a road: location texts, kilometre markers with
 * coordinates, timing strings, speed limit, media links and a road link. It holds data only: every
 * value is settable and nothing is checked, so any agreement between fields depends on the code
 * that fills it.
 */
using System.ComponentModel.DataAnnotations.Schema;
using BRIDATOR.FENREVO.CommonLibraries.Database.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities
{
    /// <summary>
    /// Roadwork record stored in ConstructionSites; kilometre positions come as from, center and
    /// to, each with bridator own coordinates.
    /// </summary>
    [Table("ConstructionSites")]
    public class ConstructionSiteEntity : BaseEntity
    {
        public string BeginLocationText { get; set; }

        /// <summary>
        /// Numeric direction kept beside DirectionText; nothing here keeps the two in step.
        /// </summary>
        public int Direction { get; set; }

        public string DirectionText { get; set; }

        public string EndLocationText { get; set; }

        public string Icon { get; set; }

        public string ImageMostAffectedSection { get; set; }

        public bool IsCounterDirectionAffected { get; set; }

        public bool IsMovingRoadwork { get; set; }

        /// <summary>
        /// KmCenter has bridator own latitude and longitude rather than being computed from KmFrom and
        /// KmTo.
        /// </summary>
        public double KmCenter { get; set; }

        public double KmCenterLatitude { get; set; }

        public double KmCenterLongitude { get; set; }

        /// <summary>
        /// Kilometre markers are plain doubles, and nothing here requires KmFrom to be below KmTo
        /// or KmCenter to lie between them.
        /// </summary>
        public double KmFrom { get; set; }

        public double KmFromLatitude { get; set; }

        public double KmFromLongitude { get; set; }

        public double KmTo { get; set; }

        public double KmToLatitude { get; set; }

        public double KmToLongitude { get; set; }

        /// <summary>
        /// Phase and roadwork times are held as text, so no date parsing or validation happens at
        /// this layer.
        /// </summary>
        public string PhaseEndTime { get; set; }

        public string PhaseStartTime { get; set; }

        public string RampText { get; set; }

        public RoadModel Road { get; set; }

        /// <summary>
        /// The road id is nullable, so a roadwork can be stored without one next to the Road
        /// navigation property.
        /// </summary>
        public int? RoadExternalId { get; set; }

        public string RoadworkDurationText { get; set; }

        public string RoadworkEndTime { get; set; }

        public bool RoadworkOnRamp { get; set; }

        public string RoadworkReason { get; set; }

        public string RoadworkStartTime { get; set; }

        public string RoadworkText { get; set; }

        public int SpeedLimit { get; set; }

        public string VideoUrl { get; set; }

        public string WebcamIds { get; set; }
    }
}
