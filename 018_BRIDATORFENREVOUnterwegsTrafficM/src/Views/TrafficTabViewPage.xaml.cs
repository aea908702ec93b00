/*
 * Shows the traffic tab page and, whenever it appears, pads its main grid at the top.
 */
using Xamarin.Forms;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.Views
{
    /// <summary>
    /// Traffic tab view page
    /// </summary>
    public partial class TrafficTabViewPage : BaseContentPage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TrafficTabViewPage()
        {
            InitializeComponent();
        }

        /// <inheritdoc />
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only the top is padded, by SaveAreaInsets.Top, and it is reapplied on every
            // appearance.
            _mainGrid.Padding = new Thickness(0, SaveAreaInsets.Top, 0, 0);
        }
    }
}
