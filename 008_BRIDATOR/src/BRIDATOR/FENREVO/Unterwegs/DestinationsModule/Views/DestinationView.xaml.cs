/*
 * Code-behind for a Xamarin.Forms view derived from BaseRegionContentView, with no logic beyond
 * loading its XAML, which the XamlCompilation attribute compiles at build time.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.DestinationsModule.ViewModels;

using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DestinationsBar = BRIDATOR.FENREVO.Unterwegs.DestinationsModule.Controls.DestinationsBar;

namespace BRIDATOR.FENREVO.Unterwegs.DestinationsModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DestinationView : BaseRegionContentView
    {
        public DestinationView()
        {
            // InitializeComponent builds the element tree declared in the paired XAML, so named
            // elements from the markup are only usable after this call returns.
            InitializeComponent();
        }
    }
}
