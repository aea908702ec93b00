using Prism;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BRIDATOR.FENREVO.Unterwegs.Common.Themes;
using BRIDATOR.FENREVO.Unterwegs.Common.Themes.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.ProductsModule.ViewModels;

namespace BRIDATOR.FENREVO.Unterwegs.ProductsModule.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SoldProductsPage : BaseRegionContentView
	{
		/// <summary>
		/// Holds no logic; every card's visibility comes from bindings to
		/// SoldProductsPageViewModel, whose type x:DataType fixes for the compiled bindings.
		/// </summary>
		public SoldProductsPage ()
		{
			// Builds the XAML tree; resources must be declared above the elements whose
			// StaticResource lookups use them.
			InitializeComponent();
		}
	}
}
