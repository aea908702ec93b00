using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views
{
    /// <summary>
    /// Shows the web route planner.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoutePlannerPage : BaseContentPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RoutePlannerPage"/> class.
        /// </summary>
        public RoutePlannerPage()
        {
            InitializeComponent();
        }
    }
}
