using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConstructionSitesNavigationPage : StreetSelectionPage
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="ConstructionSitesNavigationPage"/> class.
        /// </summary>
        public ConstructionSitesNavigationPage() : base()
        {
            // Applies the compiled XAML, whose root element must stay StreetSelectionPage to match
            // this class's base type.
            InitializeComponent();
        }
    }
}
