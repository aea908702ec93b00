/*
 * Describes a saved route between two destinations, with its external id, travel type, stored
 * original coordinates as JSON text and its road sections.
 */
using BRIDATOR.FENREVO.CommonLibraries.Database.Models;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities
{
    [Table("Routes")]
    public class RouteEntity : BaseEntity
    {
        public DestinationEntity DestinationFrom { get; set; }

        public DestinationEntity DestinationTo { get; set; }

        public string ExternalId { get; set; }

        /// <summary>
        /// Defaults to true, so a new route counts as having backend data until something sets it
        /// to false.
        /// </summary>
        public bool IsDataFromBackendAvailable { get; set; } = true;

        public string OriginalCoordinatesJson { get; set; }

        public int TravelType { get; set; }

        public List<RoadSectionEntity> RoadSections { get; set; }
    }
}
