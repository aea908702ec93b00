/*
 * Holds one phone entry for display: a name, the number, extra text, and a command a view can bind
 * to act on it.
 */
using System.Windows.Input;

namespace BRIDATOR.FENREVO.Unterwegs.RoadInformationModule.Model
{
    public class PhoneNumberModel
    {
        #region Properties
        public string AdditionalInformation { get; set; }
        public string Name { get; set; }
        public ICommand PhoneCommand { get; set; }
        public string PhoneNumber { get; set; }
        #endregion
    }
}
