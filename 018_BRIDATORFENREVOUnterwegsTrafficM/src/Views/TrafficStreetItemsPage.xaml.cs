/*
 * Code-behind for a compiled XAML page built on the shared StreetItemsPage base.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrafficStreetItemsPage : StreetItemsPage
    {
        public TrafficStreetItemsPage()
        {
            // Creates the controls declared in the page's XAML markup.
            InitializeComponent();
        }
    }
}
