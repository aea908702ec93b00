using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System.Collections.ObjectModel;

namespace BRIDATOR.FENREVO.Unterwegs.RestAreasModule.Models
{
    /// <summary>
    /// Pairs a road with bridator rest areas as an observable collection.
    /// </summary>
    internal class RestAreasGroupedRoadModel
    {
        public ObservableCollection<ParkingInfoModel> RestAreas { get; set; }
        public RoadModel Road { get; set; }
    }
}
