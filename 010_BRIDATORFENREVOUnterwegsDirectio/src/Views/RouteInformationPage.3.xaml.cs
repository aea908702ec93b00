using BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views
{
    /// <summary>
    /// Contains the routes search form.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RouteInformationPage : BaseRegionContentView
    {
        #region Konturroren

        /// <summary>
        /// Constructor.
        /// </summary>
        public RouteInformationPage()
        {

            // Builds the controls declared in the page's XAML; named elements and bindings only
            // exist after this call, so code touching them must follow it.
            InitializeComponent();
        }
        #endregion
    }
}
