/*
 * Stores one stretch of a named road between two kilometre marks in a given direction, optionally
 * tied to a route through a nullable long key and a navigation property.
 */
using BRIDATOR.FENREVO.CommonLibraries.Database.Models;
using System.ComponentModel.DataAnnotations.Schema;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities
{
    [Table("RoadSection")]
    public class RoadSectionEntity : BaseEntity
    {
        public string RoadName { get; set; }

        public string Direction { get; set; }

        public double FromKm { get; set; }

        public double ToKm { get; set; }

        public RouteEntity Route { get; set; }

        public long? RouteId { get; set; }
    }
}
