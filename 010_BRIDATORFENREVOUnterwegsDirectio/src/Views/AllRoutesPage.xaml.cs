/*
 * Code-behind for a route-list page that loads its compiled XAML and pads the main grid at the
 * bottom each time the page appears.
 */
namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views
{
    using BRIDATOR.FENREVO.Unterwegs.Common.Views;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Interaction logic for AllRoutesPage.xaml
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllRoutesPage : BaseContentPage
    {
        public AllRoutesPage()
        {
            this.InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Only the bottom edge takes the inset; the other three edges stay at zero, so the
            // content reaches the top and sides.
            this._mainGrid.Padding = new Xamarin.Forms.Thickness(0.0d, 0.0d, 0.0d, this.SaveAreaInsets.Bottom);
        }
    }
}
