using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RouteNotificationConfigurationPage : BaseContentPage
    {
        public RouteNotificationConfigurationPage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Reassigned on each change so the bottom sheet follows the page's data.
            BottomSheet.BindingContext = BindingContext;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Bottom padding clears the safe-area inset; an inset of 34 gives 46.
            _buttonStackLayout.Padding = new Thickness(16, 12, 16, 12 + SaveAreaInsets.Bottom);
        }
    }
}
