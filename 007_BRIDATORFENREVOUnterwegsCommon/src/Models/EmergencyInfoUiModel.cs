using System.Windows.Input;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    /// <summary>
    /// An emergency notice as shown on screen.
    /// </summary>
    public class EmergencyInfoUiModel : EmergencyInfoModel
    {
        /// <summary>
        /// Closes the notice.
        /// </summary>
        public ICommand CloseCommand { get; set; }

        /// <summary>
        /// True when the notice links to a page.
        /// </summary>
        public bool ShowLinkButton => Uri != null;
    }
}
