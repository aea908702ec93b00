/*
 * Stores a place to travel to or from, with coordinates, display details, a DestinationType and an
 * optional junction. UsageTimestamp holds a DateTime that callers set.
 */
using BRIDATOR.FENREVO.CommonLibraries.Database.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities
{
    [Table("Destinations")]
    public class DestinationEntity : BaseEntity
    {
        public string Address { get; set; }

        public string DestinationId { get; set; }

        public string ExternalId { get; set; }

        public string IconColor { get; set; }

        public string ImageSource { get; set; }

        /// <summary>
        /// Navigation to a JunctionEntity; unlike the road links in other entities, there is no
        /// separate id property beside it.
        /// </summary>
        public JunctionEntity Junction { get; set; }

        public double Latitude { get; set; }

        public string LocationId { get; set; }

        public double Longitude { get; set; }

        public string Name { get; set; }

        public DestinationType Type { get; set; }

        public DateTime UsageTimestamp { get; set; }
    }
}
