/*
 * An item on a road, with a direction and a kilometre range from KmFrom to KmTo.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    public interface IDirectionHolder
    {
        RoadDirection Direction { get; set; }

        double KmFrom { get; set; }

        double KmTo { get; set; }
    }
}
