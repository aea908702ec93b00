using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.WebCamModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebCamStartPage : BaseContentPage
    {
        public WebCamStartPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Shifts the grid below the top SaveAreaInsets on every appearance, replacing any
            // padding set by bridator style.
            _webcamGrid.Padding = new Thickness(0, SaveAreaInsets.Top, 0, 0);
        }
    }
}
