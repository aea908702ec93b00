/*
 * Shop page compiled from XAML; each time it appears, its _grid gets a top margin equal to
 * SaveAreaInsets.Top.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShopPage : BaseContentPage
    {

        public ShopPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Replaces the whole margin, so left, right and bottom are reset to zero.
            _grid.Margin = new Thickness(0, SaveAreaInsets.Top, 0, 0);
        }
    }
}
