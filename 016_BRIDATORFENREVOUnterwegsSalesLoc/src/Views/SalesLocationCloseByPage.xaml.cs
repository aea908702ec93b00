/*
 * Code-behind for a region content view whose paired XAML markup is compiled at build time.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SalesLocationCloseByPage : BaseRegionContentView
{
    public SalesLocationCloseByPage()
    {
        // Builds the controls declared in the paired XAML, so named elements exist only after this
        // call.
        InitializeComponent();
    }
}
