using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.Views
{
    public partial class TrafficDetailsPage : BaseDetailsPage
    {

    }
}
