using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.ParkAndDriveModule.Views
{
    /// <summary>
    /// Details of one park and drive car park (page "ParkAndDriveDetailsPage").
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParkAndDriveDetailsPage : BaseDetailsPage
    {
        /// <summary>
        /// Builds the page from XAML; its bindings resolve against ParkAndDriveDetailsPageViewModel.
        /// </summary>
        public ParkAndDriveDetailsPage()
        {
            InitializeComponent();
        }
    }
}
