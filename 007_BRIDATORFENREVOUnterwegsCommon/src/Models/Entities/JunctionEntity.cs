/*
 * Describes a road junction at a kilometre position, with coordinates, a JunctionType, a road link
 * and four flags for on and off ramps in each of two directions.
 */
using BRIDATOR.FENREVO.CommonLibraries.Database.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities
{
    public class JunctionEntity : BaseEntity
    {
        public int Direction { get; set; }

        /// <summary>
        /// The four ramp flags are independent booleans, so any mix can be stored, including no
        /// ramps at all.
        /// </summary>
        public bool Direction1RampOff { get; set; }

        public bool Direction1RampOn { get; set; }

        public bool Direction2RampOff { get; set; }
        public bool Direction2RampOn { get; set; }

        public double Km { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public string Name { get; set; }

        public RoadModel Road { get; set; }

        public int? RoadExternalId { get; set; }

        public JunctionType Type { get; set; }
    }
}
