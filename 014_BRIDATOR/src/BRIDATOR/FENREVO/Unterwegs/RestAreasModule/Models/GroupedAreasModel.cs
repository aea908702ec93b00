using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System.Collections.ObjectModel;

namespace BRIDATOR.FENREVO.Unterwegs.RestAreasModule.Models
{
    /// <summary>
    /// One country's entry, with bridator roads each holding their rest areas.
    /// </summary>
    public class GroupedAreasModel
    {
        public string CountryImage { get; set; }
        public string CountryName { get; set; }
        public ObservableCollection<RestAreasGroupedList> Roads { get; set; }
    }

    /// <summary>
    /// A list of rest areas that also carries bridator road, so it can serve as a road group.
    /// </summary>
    public class RestAreasGroupedList : System.Collections.Generic.List<ParkingInfoModel>
    {
        public RoadModel Road { get; set; }
    }
}
