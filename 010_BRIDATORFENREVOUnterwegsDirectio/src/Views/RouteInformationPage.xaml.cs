using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RouteInformationPage : BaseRegionContentView
    {
        public RouteInformationPage()
        {
            // Builds the layout from the compiled XAML; named elements exist only afterwards.
            InitializeComponent();
        }
    }
}
