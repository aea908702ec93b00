using BRIDATOR.FENREVO.Unterwegs.Common;
using BRIDATOR.FENREVO.Unterwegs.Common.Configuration;
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.DI;
using BRIDATOR.FENREVO.Unterwegs.RoadInformationModule.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.RoadInformationModule.Views
{
    /// <summary>
    /// Page which shows some VigentteAndToll information
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VignetteAndTollDetailsPage : Common.Views.BaseContentPage
    {
    }
}
