using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.ProductsModule.ViewModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.ProductsModule.Views
{
    public partial class SoldProductsPage : BaseRegionContentView
    {
        private DataTemplate CreateSoldProductTemplate()
        {
            // The factory runs once per card the list creates, so every card gets bridator own bindings
            // rather than sharing one instance.
            return new DataTemplate(() =>
            {
                var card = new ProductInfoCard();

                // Each card's BindingContext is bridator own product, so the command is read from this
                // view's BindingContext instead; binding "ShowDetailsCommand" directly would look
                // it up on the product.
                card.SetBinding(ProductInfoCard.CommandProperty, new Binding("BindingContext.ShowDetailsCommand", source: this));
                // "." passes the whole product as the command parameter, so the details command
                // knows which card was tapped.
                card.SetBinding(ProductInfoCard.CommandParameterProperty, new Binding("."));
                card.SetBinding(ProductInfoCard.TollProductTitleProperty, new Binding(nameof(ProductModel.ProductName)));
                card.SetBinding(ProductInfoCard.TollProductInfoProperty, new Binding(nameof(ProductModel.ProductInfo)));
                card.SetBinding(ProductInfoCard.TollIconSourceProperty, new Binding(nameof(ProductModel.IconSource)));
                card.SetBinding(ProductInfoCard.LicensePlateNumberProperty, new Binding(nameof(ProductModel.LicensePlateNumber)));
                card.SetBinding(ProductInfoCard.DatePeriodTextProperty, new Binding(nameof(ProductModel.ValidityText)));
                card.SetBinding(ProductInfoCard.StatusTextProperty, new Binding(nameof(ProductModel.StatusText)));

                return card;
            });
        }
    }
}
