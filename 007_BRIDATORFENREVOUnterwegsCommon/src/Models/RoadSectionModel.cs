/*
 * Plain holder for one road section: a road name and direction, a kilometre range from FromKm to
 * ToKm, and an optional RouteId.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    public class RoadSectionModel
    {
        public long RoadSectionId { get; set; }

        public string RoadName { get; set; }

        public string Direction { get; set; }

        public double FromKm { get; set; }

        public double ToKm { get; set; }

        public long? RouteId { get; set; }
    }
}
