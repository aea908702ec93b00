/*
 * Code-behind for a route-configuration page that builds its XAML view and, on iOS only, pads the
 * whole page by the safe-area insets each time it appears.
 */
namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views
{
    using BRIDATOR.FENREVO.Unterwegs.Common.Views;
    using Xamarin.Forms;

    /// <summary>
    /// Interaction logic for RouteConfigurationMainPage1.xaml
    /// </summary>
    public partial class RouteConfigurationMainPage1 : BaseContentPage
    {
        public RouteConfigurationMainPage1()
        {
            this.InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Other platforms keep whatever padding the page already has.
            if (Device.RuntimePlatform == Device.iOS)
                this.Padding = this.SaveAreaInsets;
        }
    }
}
