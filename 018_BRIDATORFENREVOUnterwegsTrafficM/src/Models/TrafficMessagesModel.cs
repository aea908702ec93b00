/*
 * Pairs a road with an observable list of traffic messages; both properties are settable and stay
 * null until assigned.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System.Collections.ObjectModel;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.Models
{
    public class TrafficMessagesModel
    {
        #region Public Properties

        public ObservableCollection<TrafficModel> Messages { get; set; }

        public RoadModel Road { get; set; }

        #endregion Public Properties
    }
}
