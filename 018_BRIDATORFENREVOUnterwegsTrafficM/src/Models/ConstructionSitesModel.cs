/*
 * Groups a road with an observable list of construction-site entries, so bound views see additions
 * and removals.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System.Collections.ObjectModel;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.Models
{
    public class ConstructionSitesModel
    {
        public ObservableCollection<ConstructionSiteModel> Messages { get; set; }

        public RoadModel Road { get; set; }
    }
}
