using Xamarin.Forms;
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;

namespace BRIDATOR.FENREVO.Unterwegs.ProductsModule.Views
{
	public partial class AllProductsPage : BaseContentPage
	{
		/// <summary>
		/// Builds one card per toll product; the returned view's BindingContext becomes the list
		/// item, so every relative path below resolves against that item.
		/// </summary>
		private object LoadProductDataTemplate ()
		{
			var productInfoCard = new ProductInfoCard ();

			// The command lives on the page's view model, not the item, so the binding sources
			// from the page itself.
			productInfoCard.SetBinding (ProductInfoCard.CommandProperty, new Binding ("BindingContext.ShowDetailsCommand", source: this));
			// Path "." passes the whole item as the parameter, telling the command which product's
			// details to open.
			productInfoCard.SetBinding (ProductInfoCard.CommandParameterProperty, new Binding ("."));
			productInfoCard.SetBinding (ProductInfoCard.TollProductTitleProperty, new Binding ("ProductName"));
			productInfoCard.SetBinding (ProductInfoCard.TollProductInfoProperty, new Binding ("ProductInfo"));
			productInfoCard.SetBinding (ProductInfoCard.TollIconSourceProperty, new Binding ("IconSource"));
			productInfoCard.SetBinding (ProductInfoCard.LicensePlateNumberProperty, new Binding ("LicensePlateNumber"));
			productInfoCard.SetBinding (ProductInfoCard.DatePeriodTextProperty, new Binding ("ValidityText"));
			productInfoCard.SetBinding (ProductInfoCard.StatusTextProperty, new Binding ("StatusText"));

			return productInfoCard;
		}
	}
}
