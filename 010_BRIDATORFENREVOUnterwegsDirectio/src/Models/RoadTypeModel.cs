/*
 * Holds a road type's full and short description text as settable properties.
 */
namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Models
{
    public class RoadTypeModel
    {
        public string Description { get; set; }
        public string ShortDescription { get; set; }
    }
}
