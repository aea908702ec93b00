/*
 * Details page from compiled XAML that sets its top padding from SaveAreaInsets whenever it
 * appears.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DestinationsModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DestinationDetailsPage : BaseContentPage
    {
        public DestinationDetailsPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Recomputed on every appearance after the base handler runs; side and bottom padding
            // are always zero.
            Padding = new Xamarin.Forms.Thickness(0, SaveAreaInsets.Top, 0, 0); ;
        }
    }
}
