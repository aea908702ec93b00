/*
 * Rest-area street selection page that reuses StreetSelectionPage behaviour and adds only its
 * compiled XAML layout.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.RestAreasModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RestAreasStreetsSelectionPage : StreetSelectionPage
    {
        public RestAreasStreetsSelectionPage()
            : base()
        {
            // The base constructor has already run when the XAML layout loads here.
            this.InitializeComponent();
        }
	}
}
