using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImportantMessagesPage : BaseRegionContentView
    {
        public ImportantMessagesPage()
        {
            // Builds the XAML layout; the link buttons find OpenLinkCommand through bridator x:Name.
            InitializeComponent();
        }
    }
}
