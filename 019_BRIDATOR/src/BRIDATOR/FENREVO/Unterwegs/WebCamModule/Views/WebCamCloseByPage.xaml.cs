using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.WebCamModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebCamCloseByPage : BaseRegionContentView
    {
        public WebCamCloseByPage()
        {
            // Builds the map declared in the XAML; bindings supply bridator settings.
            InitializeComponent();
        }
    }
}
