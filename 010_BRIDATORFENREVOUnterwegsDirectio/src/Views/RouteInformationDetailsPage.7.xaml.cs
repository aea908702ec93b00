using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views
{
    public partial class RouteInformationDetailsPage : BaseContentPage
    {
        /// <summary>
        /// Builds the item template for pay-later products; the factory runs once per rendered
        /// item, so each box gets bridator own control and bindings.
        /// </summary>
        private static DataTemplate CreatePostPayProductTemplate()
        {
            return new DataTemplate(() =>
            {
                var productBox = new InformationBoxProduct();
                // The bottom and centre labels are translated bindings, not fixed strings.
                productBox.SetBinding(InformationBoxProduct.DescriptionBottomTextProperty, Translate("DigitalRouteToll"));
                productBox.SetBinding(InformationBoxProduct.DescriptionCenterTextProperty, Translate("FLEX"));
                productBox.SetBinding(InformationBoxProduct.DescriptionTopTextProperty, nameof(PostPayConfigModel.LicensePlateNumber));
                productBox.SetBinding(InformationBoxProduct.IconSourceProperty, nameof(PostPayConfigModel.IconSource));
                // Binding to "." hands the whole PostPayConfigModel to the box, not a single
                // property.
                productBox.SetBinding(InformationBoxProduct.ProductModelProperty, ".");
                productBox.SetBinding(InformationBoxProduct.ValidnessTextProperty, nameof(PostPayConfigModel.ValidityText));
                return productBox;
            });
        }

        private static BindingBase Translate(string key)
        {
            var extension = new TranslateExtension { Text = key };
            // Calls the markup extension from code, so no service provider exists; passing null
            // relies on this extension producing a binding without one.
            return ((IMarkupExtension<BindingBase>)extension).ProvideValue(null);
        }
    }
}
