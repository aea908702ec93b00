/*
 * Code-behind for a XAML view derived from BaseRegionContentView, with its markup compiled at
 * build time.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreetSelectionPage : BaseRegionContentView
    {
        public StreetSelectionPage()
        {
            // Builds the XAML-defined element tree, so named elements are usable only after this
            // call.
            InitializeComponent();
        }
    }
}
