/*
 * A Xamarin.Forms content view that hosts the XAML element BottomSheetWebCam and lets its owner
 * hand that element a back command and a binding context after construction.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views.CommonBottomSheets
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebCamDetailsBottomSheetView : ContentView
    {
        public WebCamDetailsBottomSheetView()
        {
            // Builds the compiled XAML tree, which creates the BottomSheetWebCam field that both
            // setters write to.
            InitializeComponent();
        }

        public void SetBackCommand(ICommand command)
        {
            BottomSheetWebCam.BackCommand = command;
        }
        public void SetBindingContext(object bindingContext)
        {
            // Only the inner element gets this context, not the view itself.
            BottomSheetWebCam.BindingContext = bindingContext;
        }
    }
}
