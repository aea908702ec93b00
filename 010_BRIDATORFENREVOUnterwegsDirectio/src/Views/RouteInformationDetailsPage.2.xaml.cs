using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views.BottomSheets;
using Prism.Ioc;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views
{
    public partial class RouteInformationDetailsPage : BaseContentPage
    {
        /// <summary>
        /// Without a default value this property starts as false, so the sheet stays hidden until a
        /// binding sets it.
        /// </summary>
        public static readonly BindableProperty ShowBottomSheetNotificationsProperty = BindableProperty.Create(nameof(ShowBottomSheetNotifications), typeof(bool), typeof(RouteInformationDetailsPage));

        /// <summary>
        /// The default of -1 marks that no item is chosen to scroll to, since valid list indexes
        /// start at 0.
        /// </summary>
        public static readonly BindableProperty ScrollItemIndexProperty = BindableProperty.Create(nameof(ScrollItemIndex), typeof(int), typeof(RouteInformationDetailsPage), -1);

        private void ShowNotificationsSheet()
        {
            // The sheet view is built once and reused on later calls.
            if (_routeNotificationsDetailsBottomSheetView == null)
            {
                _routeNotificationsDetailsBottomSheetView = new RouteNotificationsDetailsBottomSheetView();
            }

            // The binding context is set again on every call so the reused sheet follows the
            // page's current view model.
            _routeNotificationsDetailsBottomSheetView?.SetBindingContext(BindingContext);
            BottomSheetContent = _routeNotificationsDetailsBottomSheetView;
        }
    }
}
