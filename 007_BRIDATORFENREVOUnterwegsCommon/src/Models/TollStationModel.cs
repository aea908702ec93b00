/*
 * Toll station reference: nullable numeric Id with a string RouteId.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    public class TollStationModel
    {
        public int? Id { get; set; }

        public string RouteId { get; set; }
    }
}
