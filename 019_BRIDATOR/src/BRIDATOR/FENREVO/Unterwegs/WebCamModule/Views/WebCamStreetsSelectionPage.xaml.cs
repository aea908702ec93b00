/*
 * Defines a compiled XAML page that derives from StreetSelectionPage and adds no code of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BRIDATOR.FENREVO.Unterwegs.Common.Views;

namespace BRIDATOR.FENREVO.Unterwegs.WebCamModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebCamStreetsSelectionPage : StreetSelectionPage
    {
        public WebCamStreetsSelectionPage()
        {
            // Builds the controls declared in this page's XAML markup.
            InitializeComponent();
        }
    }
}
