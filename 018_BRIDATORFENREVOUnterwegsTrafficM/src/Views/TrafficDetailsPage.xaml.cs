/*
 * Defines a Xamarin.Forms details page whose layout comes from XAML compiled at build time.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrafficDetailsPage : BaseDetailsPage
    {
        public TrafficDetailsPage()
        {
            // Builds the XAML-declared controls, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
