/*
 * Code-behind for the junction-selection page of route configuration; it only builds the view
 * declared in XAML, which the attribute has compiled at build time.
 */
namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views
{
    using BRIDATOR.FENREVO.Unterwegs.Common.Views;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Interaction logic for RouteConfigurationJunctionSelectionPage.xaml
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RouteConfigurationJunctionSelectionPage : BaseContentPage
    {
        public RouteConfigurationJunctionSelectionPage()
        {
            this.InitializeComponent();
        }
    }
}
