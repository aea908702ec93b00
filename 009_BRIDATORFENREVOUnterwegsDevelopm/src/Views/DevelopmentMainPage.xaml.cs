/*
 * Code-behind for a BaseContentPage whose constructor only loads the layout defined in its XAML.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DevelopmentModule.Views
{
    public partial class DevelopmentMainPage : BaseContentPage
    {
        public DevelopmentMainPage()
        {
            InitializeComponent();
        }
    }
}
