using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views
{
    /// <summary>
    /// Adds or edits a route: its two ends, the trip preview and, when editing, its notification.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RouteConfigurationPage : BaseContentPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RouteConfigurationPage"/> class.
        /// </summary>
        public RouteConfigurationPage()
        {
            InitializeComponent();
        }

        /// <inheritdoc />
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The sheet sits outside the page content, so it is handed the view model itself.
            _notificationSheet.BindingContext = BindingContext;
        }
    }
}
