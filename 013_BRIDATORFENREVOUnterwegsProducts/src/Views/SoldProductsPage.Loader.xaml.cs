/*
 * Loads the page's XAML at runtime and keeps the element named _page in a field.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.ProductsModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoldProductsPage : Common.Views.BaseRegionContentView
    {
        Common.Views.BaseRegionContentView _page;
        void __InitComponentRuntime()
        {
            this.LoadFromXaml(typeof(SoldProductsPage));
            // Runs after LoadFromXaml, since the named element exists only once the XAML is
            // loaded.
            _page = this.FindByName<Common.Views.BaseRegionContentView>("_page");
        }
    }
}
