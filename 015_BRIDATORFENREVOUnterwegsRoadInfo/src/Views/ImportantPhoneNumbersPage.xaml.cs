/*
 * Code-behind for a page whose layout is defined in XAML, compiled at build time, on a shared base
 * page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.RoadInformationModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImportantPhoneNumbersPage : Common.Views.BaseContentPage
    {
        public ImportantPhoneNumbersPage()
        {
            // Builds the XAML-defined controls; named elements stay unset until this call.
            InitializeComponent();
        }
    }
}
