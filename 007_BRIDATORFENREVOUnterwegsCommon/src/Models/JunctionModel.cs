using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    /// <summary>
    /// A junction of a road; stored as JunctionEntity.
    /// </summary>
    public class JunctionModel : ILocationHolder
    {
        public long DatabaseId { get; set; }

        public int Direction { get; set; }

        public bool Direction1RampOff { get; set; }

        public bool Direction1RampOn { get; set; }

        public bool Direction2RampOff { get; set; }

        public bool Direction2RampOn { get; set; }

        public double Km { get; set; }

        /// <summary>
        /// The kilometre rounded to one decimal, as shown in the lists.
        /// </summary>
        public string KmText => Math.Round(Km, 1).ToString();

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public string Name { get; set; }

        public RoadModel Road { get; set; }

        public JunctionType Type { get; set; }
    }
}
