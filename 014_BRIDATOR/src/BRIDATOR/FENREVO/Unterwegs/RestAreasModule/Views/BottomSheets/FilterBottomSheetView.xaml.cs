using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.RestAreasModule.Views.BottomSheets
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterBottomSheetView : ContentView
    {
        public FilterBottomSheetView()
        {            
            InitializeComponent();
        }

        /// <summary>
        /// Only the inner FilterView gets this context; bridator command, filter and visibility bindings
        /// resolve against it.
        /// </summary>
        public void SetBindingContext(object bindingContext)
        {
            FilterView.BindingContext = bindingContext;
        }

        /// <summary>
        /// Set directly, as the XAML binds no value here.
        /// </summary>
        public void SetIsResetButtonVisible(bool isResetButtonVisible)
        {
            FilterView.IsResetButtonVisible = isResetButtonVisible;
        }
    }
}
