using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.UI.Views;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.Views
{
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ConstructionSiteDetailsPage : BaseDetailsPage {
}
}
