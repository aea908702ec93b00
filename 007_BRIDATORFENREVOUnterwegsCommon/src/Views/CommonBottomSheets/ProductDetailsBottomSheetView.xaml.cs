using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views.CommonBottomSheets
{
    /// <summary>
    /// View that represents the Product Details Bottom Sheet element.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductDetailsBottomSheetView
    {
        /// <summary>
        /// Constructor of the view.
        /// Initializes the internal visual elements.
        /// </summary>
        public ProductDetailsBottomSheetView()
        {
            // Assigns BottomSheetProduct, which SetBindingContext dereferences.
            InitializeComponent();
        }
        /// <summary>
        /// Sets the binding context of the product details view to the given value.
        /// </summary>
        /// <param name="bindingContext">binding context</param>
        public void SetBindingContext(object bindingContext)
        {
            // Replaces the inherited context, so SelectedProductDetails and
            // ShowProductDetailsBottomSheet resolve against this object.
            this.BottomSheetProduct.BindingContext = bindingContext;
        }
    }
}
