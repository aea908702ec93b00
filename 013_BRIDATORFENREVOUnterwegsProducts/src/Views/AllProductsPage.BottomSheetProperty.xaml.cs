/*
 * Adds to the all-products page a static bool bindable property, which lets bindings and styles
 * set ShowProductDetailsBottomSheet, and a constructor that loads the page's compiled XAML.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Resources;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.ProductsModule.ViewModels;
using Prism.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.ProductsModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllProductsPage : BaseContentPage
    {
        /// <summary>
        /// No default value or change callback is passed, so the value starts as false. HomePage,
        /// not AllProductsPage, is given as the declaring type.
        /// </summary>
        public static readonly BindableProperty ShowProductDetailsBottomSheetProperty =
            BindableProperty.Create(nameof(ShowProductDetailsBottomSheet),
                typeof(bool),
                typeof(HomePage));

        /// <summary>
        /// Builds the page from bridator XAML, which is compiled at build time.
        /// </summary>
        public AllProductsPage() => InitializeComponent();
    }
}
