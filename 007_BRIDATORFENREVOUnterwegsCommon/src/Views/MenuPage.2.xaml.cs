using BRIDATOR.FENREVO.Unterwegs.Common.Constants;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : BaseContentPage
    {
        public MenuPage()
        {
            // Builds _mainSrollView and bridator empty _mainStackLayout; both stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
