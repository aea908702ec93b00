/*
 * Code-behind for a region content view whose layout comes from compiled XAML.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.NewsModule.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewsCarouselPage : BaseRegionContentView
	{
		public NewsCarouselPage()
		{
			// Builds the XAML-declared controls; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
