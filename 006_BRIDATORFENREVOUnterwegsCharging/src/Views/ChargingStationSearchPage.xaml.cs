/*
 * Code-behind for a compiled XAML region view whose constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.ChargingStationModule.Views;

[XamlCompilationAttribute(XamlCompilationOptions.Compile)]
public partial class ChargingStationSearchPage : BRIDATOR.FENREVO.Unterwegs.Common.Views.BaseRegionContentView
{
	public ChargingStationSearchPage()
	{
		// Builds the XAML-declared controls, so it must run before any named element is used.
		InitializeComponent();
	}
}
