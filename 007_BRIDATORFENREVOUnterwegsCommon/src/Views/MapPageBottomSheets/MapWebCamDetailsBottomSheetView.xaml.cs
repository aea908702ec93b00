using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views.MapPageBottomSheets
{
    /// <summary>
    /// View that represents the Map Webcam Details Bottom Sheet element.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapWebCamDetailsBottomSheetView
    {
        /// <summary>
        /// Constructor of the view.
        /// Initializes the internal visual elements.
        /// </summary>
        public MapWebCamDetailsBottomSheetView()
        {
            // Assigns MapBottomSheetWebCam, which both setters below dereference.
            InitializeComponent();
        }

        /// <summary>
        /// Sets the command of the back button of webcam detail view
        /// Mainly used on android to bind the system back button to the view back button
        /// </summary>
        /// <param name="command">back command</param>
        public void SetBackCommand(ICommand command)
        {
            // Writes directly to the inner view's BackCommand, which XAML also binds.
            this.MapBottomSheetWebCam.BackCommand = command;
        }

        /// <summary>
        /// Sets the binding context of the web cam details view to the given value.
        /// </summary>
        /// <param name="bindingContext">binding context</param>
        public void SetBindingContext(object bindingContext)
        {
            // Replaces the inherited context; the back, favourite, details and visibility
            // bindings, including IsLoggedIntoCivi, then read from this object.
            MapBottomSheetWebCam.BindingContext = bindingContext;
        }
    }
}
