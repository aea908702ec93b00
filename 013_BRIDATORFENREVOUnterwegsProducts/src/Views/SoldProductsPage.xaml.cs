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

            // The XAML's own two templates bind members the view model does not have (Datum,
            // OpenProductCommand, ProductEvidenceFile); these templates fit it.
            Resources["ProductTemplate"] = CreateSoldProductTemplate();
            Resources["EvedenceControlTemplate"] = new ControlTemplate(new ProductQueryTemplate().LoadDataTemplate);
        }
    }
}
