using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.RestAreasModule.Views
{
    /// <summary>
    /// Details of one rest area (page "RestAreaDetailsPage").
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RestAreaDetailsPage : BaseDetailsPage
    {
        /// <summary>
        /// Builds the page from XAML; its bindings resolve against RestAreaDetailsPageViewModel.
        /// </summary>
        public RestAreaDetailsPage()
        {
            InitializeComponent();
        }
    }
}
