using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.ProductsModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoldProductsPage : BaseRegionContentView
    {
        public SoldProductsPage()
        {
            // Loads the markup layout; named controls are null until this runs.
            InitializeComponent();
        }
    }
}
