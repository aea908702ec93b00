/*
 * Page that loads its XAML layout and, on iOS, pads its content grid's top by SaveAreaInsets each
 * time it appears.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.SettingsModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationPage : BaseContentPage
    {        
        public LocationPage()
        {
            // Creates the XAML-defined elements, including _contentGrid, which OnAppearing uses.
            this.InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only the top inset is applied; left, right and bottom padding are set to zero.
            if (Device.RuntimePlatform == Device.iOS)
                _contentGrid.Padding = new Thickness(0, SaveAreaInsets.Top, 0, 0);
        }

    }
}
