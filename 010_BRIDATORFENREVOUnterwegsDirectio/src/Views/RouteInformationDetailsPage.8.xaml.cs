using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DllCommon = BRIDATOR.FENREVO.Unterwegs.Common;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views
{
    public partial class RouteInformationDetailsPage : DllCommon.Views.BaseContentPage
    {
        /// <summary>
        /// Builds the list item template for one sold toll product. Bindings are set in code with
        /// property names taken from SoldProductModel, so a renamed model property shows up as a
        /// build error instead of an empty field.
        /// </summary>
        private static DataTemplate CreateSoldProductTemplate()
        {
            // The factory runs once per realized list item, so each row gets bridator own box.
            return new DataTemplate(() =>
            {
                var productBox = new InformationBoxProduct();
                productBox.SetBinding(InformationBoxProduct.DescriptionBottomTextProperty, nameof(SoldProductModel.AnnualCardOrSubscription));
                productBox.SetBinding(InformationBoxProduct.DescriptionCenterTextProperty, nameof(SoldProductModel.ProductName));
                productBox.SetBinding(InformationBoxProduct.DescriptionTopTextProperty, nameof(SoldProductModel.LicensePlateNumber));
                productBox.SetBinding(InformationBoxProduct.IconSourceProperty, nameof(SoldProductModel.IconSource));
                // The "." path binds the whole item, so the box gets the complete product model
                // and not just the text fields.
                productBox.SetBinding(InformationBoxProduct.ProductModelProperty, ".");
                productBox.SetBinding(InformationBoxProduct.ValidnessTextProperty, nameof(SoldProductModel.ValidityText));
                return productBox;
            });
        }

        /// <summary>
        /// Builds the template for one traffic message along the route: event caption, message text
        /// and icon.
        /// </summary>
        private static DataTemplate CreateTrafficTemplate()
        {
            return new DataTemplate(() =>
            {
                var trafficBox = new InformationBox();
                trafficBox.SetBinding(InformationBox.CaptionTextProperty, nameof(TrafficModel.EventTxt));
                trafficBox.SetBinding(InformationBox.DescriptionTextProperty, nameof(TrafficModel.MessageTxt));
                trafficBox.SetBinding(InformationBox.IconSourceProperty, nameof(TrafficModel.Icon));
                return trafficBox;
            });
        }
    }
}
