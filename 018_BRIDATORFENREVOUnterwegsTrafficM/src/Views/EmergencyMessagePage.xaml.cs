/*
 * A region content view whose layout comes from compiled XAML; the constructor only loads that
 * markup.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmergencyMessagePage : BaseRegionContentView
    {
        public EmergencyMessagePage()
        {
            // Builds the controls declared in the XAML; without this call the view shows nothing.
            InitializeComponent();
        }
    }
}
