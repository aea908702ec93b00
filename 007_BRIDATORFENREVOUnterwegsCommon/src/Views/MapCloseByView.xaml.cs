/*
 * Builds a region content view whose XAML layout is compiled at build time and loaded by
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MapCloseByView : BaseRegionContentView
{
    public MapCloseByView()
    {
        InitializeComponent();
    }
}
