/*
 * XAML-compiled page extending StreetSelectionPage with its own markup.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrafficNavigationPage : StreetSelectionPage
    {
        public TrafficNavigationPage()
        {
            // Loads the controls declared in the matching XAML markup.
            InitializeComponent();
        }
    }
}
