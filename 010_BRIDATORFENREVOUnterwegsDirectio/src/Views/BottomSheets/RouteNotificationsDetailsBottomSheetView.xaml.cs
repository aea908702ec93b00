using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views.BottomSheets
{
    /// <summary>
    /// Bottom sheet of the route details with the route's notification.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RouteNotificationsDetailsBottomSheetView : ContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RouteNotificationsDetailsBottomSheetView"/> class.
        /// </summary>
        public RouteNotificationsDetailsBottomSheetView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The bindings of the sheet resolve against this object, the route details view model.
        /// </summary>
        public void SetBindingContext(object bindingContext)
        {
            _details.BindingContext = bindingContext;
        }
    }
}
