/*
 * Code-behind for a page whose constructor only loads its compiled XAML layout, adding no logic.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DevelopmentModule.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LogViewPage : BaseContentPage
	{
		public LogViewPage()
		{
			InitializeComponent();
        }
	}
}
