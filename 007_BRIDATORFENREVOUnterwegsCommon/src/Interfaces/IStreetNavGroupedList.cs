using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    /// <summary>
    /// A road with read-only counts of messages and warnings, for grouped street lists.
    /// </summary>
    public interface IStreetNavGroupedList
    {
        RoadModel Road { get; set; }

        int MessageAmount { get; }

        int WarningAmount { get; }
    }
}
