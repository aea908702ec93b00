using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.ParkAndDriveModule.Views
{
    /// <summary>
    /// The park and drive car parks of one road (page "StreetParkAndDriveItemsPage").
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParkAndDriveStreetItemsPage : StreetItemsPage
    {
        /// <summary>
        /// Loads the ItemTemplate resource, whose previews send taps to the ItemTappedCommand.
        /// </summary>
        public ParkAndDriveStreetItemsPage()
        {
            InitializeComponent();
        }
    }
}
