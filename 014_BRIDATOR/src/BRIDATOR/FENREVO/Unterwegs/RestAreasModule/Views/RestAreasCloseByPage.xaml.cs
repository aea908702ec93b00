using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.RestAreasModule.Views
{
    /// <summary>
    /// Map of the rest areas close to the device's location (region view "RestAreasCloseByView").
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RestAreasCloseByPage : BaseRegionContentView
    {
        /// <summary>
        /// Builds the map from XAML; its bindings resolve against RestAreasCloseByPageViewModel.
        /// </summary>
        public RestAreasCloseByPage()
        {
            InitializeComponent();
        }
    }
}
