/*
 * Code-behind for a compiled Xamarin.Forms XAML view that only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ConstructionSiteStreetItemsPage
{
    public ConstructionSiteStreetItemsPage()
    {
        // Builds the XAML-declared elements; named elements stay null until this runs.
        InitializeComponent();
    }
}
