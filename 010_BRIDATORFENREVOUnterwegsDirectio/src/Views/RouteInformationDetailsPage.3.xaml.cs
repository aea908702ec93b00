using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RouteInformationDetailsPage : BaseContentPage
    {
    }
}
