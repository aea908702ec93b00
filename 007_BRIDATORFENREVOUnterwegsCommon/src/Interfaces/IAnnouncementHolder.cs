/*
 * Pairs a road with a read-only announcement text, which is marked NotMapped for data mapping.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System.ComponentModel.DataAnnotations.Schema;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    public interface IAnnouncementHolder
    {
        RoadModel Road { get; set; }

        [NotMapped]
        string AnnouncementText { get; }
    }
}
