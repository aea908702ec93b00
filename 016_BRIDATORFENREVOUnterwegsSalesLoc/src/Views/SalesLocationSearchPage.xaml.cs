/*
 * Code-behind for a search view whose XAML is compiled at build time; it adds nothing beyond
 * building its controls on top of the region content view base.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;



using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SalesLocationSearchPage : BaseRegionContentView
    {
        public SalesLocationSearchPage() : base()
        {
            // Loads the compiled XAML and creates its controls, so nothing may touch them before
            // this runs.
            InitializeComponent();
        }
    }
}
