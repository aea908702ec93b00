/*
 * Code-behind for a XAML page built on BaseContentPage; it only loads its markup.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.RoadInformationModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HighwayRulesPage : BaseContentPage
    {
        public HighwayRulesPage()
        {
            // Builds the XAML-declared controls, which are unusable until this runs.
            InitializeComponent();
        }
    }
}
