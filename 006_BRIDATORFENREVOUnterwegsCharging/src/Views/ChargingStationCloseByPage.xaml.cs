/*
 * Code-behind for a Xamarin.Forms page whose XAML markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.ChargingStationModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChargingStationCloseByPage
    {
        public ChargingStationCloseByPage()
        {
            // Builds the controls declared in the page's XAML, which must happen before they are
            // used.
            InitializeComponent();
        }
    }
}
