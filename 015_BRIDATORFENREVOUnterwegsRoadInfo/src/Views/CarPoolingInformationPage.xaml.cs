using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.RoadInformationModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarPoolingInformationPage : Common.Views.BaseContentPage
    {
        public CarPoolingInformationPage()
        {
            // Builds the XAML layout; bridator bindings resolve only once a BindingContext is set.
            InitializeComponent();
        }
    }
}
