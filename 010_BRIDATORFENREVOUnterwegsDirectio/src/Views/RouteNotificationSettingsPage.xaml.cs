using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RouteNotificationSettingsPage : BaseContentPage
    {
        public RouteNotificationSettingsPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Bottom margin takes the safe-area inset when one is reported (inset 34 gives 34),
            // otherwise 40.
            _createRouteButton.Margin = new Thickness(50, 40, 50, SaveAreaInsets.Bottom > 0 ? SaveAreaInsets.Bottom : 40);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The sheet sits in BottomSheetContent, outside the Grid, so it is handed the page's
            // view model for bridator Save, Close and details bindings.
            _editNotificationSheet.BindingContext = BindingContext;
        }
    }
}
