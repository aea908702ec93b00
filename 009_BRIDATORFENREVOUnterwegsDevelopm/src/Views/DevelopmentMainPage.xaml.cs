using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DevelopmentModule.Views
{
    [XamlFilePath("Views/DevelopmentMainPage.xaml")]
    public partial class DevelopmentMainPage : BaseContentPage
    {
        public DevelopmentMainPage()
        {
            // Builds the page from DevelopmentMainPage.xaml; without this call the page shows
            // nothing.
            InitializeComponent();
        }
    }
}
