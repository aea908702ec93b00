/*
 * Code-behind for a compiled XAML view deriving from AccessibleRegionContentView, adding only
 * markup loading.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

// ReSharper disable once CheckNamespace

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseRegionContentView : AccessibleRegionContentView
    {
        public BaseRegionContentView()
        {
            // Builds the elements declared in the paired XAML.
            InitializeComponent();
        }
    }
}
