/*
 * Code-behind for a XAML content view whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls.GroupContainer
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ArrowShape : ContentView
	{
		public ArrowShape()
		{
			// Builds the view's child elements from its XAML markup.
			InitializeComponent();
		}
	}
}
