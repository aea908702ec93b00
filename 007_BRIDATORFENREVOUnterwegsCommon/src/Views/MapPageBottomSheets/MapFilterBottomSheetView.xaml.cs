using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views.MapPageBottomSheets
{
    /// <summary>
    /// View that represents the Map Filter Bottom Sheet element.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapFilterBottomSheetView
    {
        /// <summary>
        /// Constructor of the view.
        /// Initializes the internal visual elements.
        /// </summary>
        public MapFilterBottomSheetView ()
        {
            // Creates the named MapFiltersView, which SetBindingContext dereferences.
            InitializeComponent ();
        }

        /// <summary>
        /// Sets the binding context of the filters view to the given value.
        /// </summary>
        /// <param name="bindingContext">binding context</param>
        public void SetBindingContext(object bindingContext)
        {
            // Replaces the inherited context, so IsMapFiltersVisible and the two-way MapFilters
            // binding resolve against this object.
            this.MapFiltersView.BindingContext = bindingContext;
        }
    }
}
