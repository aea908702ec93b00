using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.RoadInformationModule.Views
{
    /// <summary>
    /// Vignette and toll details page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VignetteAndTollDetailsPage
    {
    }
}
