using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.Extensions;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels;
using Syncfusion.ListView.XForms;
using Syncfusion.SfListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.Resources;
using Prism.Commands;
using INTF.FENREVO.TCPS;
using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Themes;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views.BottomSheets;
using BRIDATOR.FENREVO.Unterwegs.Common.Constants;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class RouteInformationDetailsPage : BaseContentPage
    {
        #region Fields

        private RouteNotificationsDetailsBottomSheetView? _routeNotificationsDetailsBottomSheetView;

        #endregion
        /// <summary>
        /// Async void override: exceptions can't reach the caller, so the body is wrapped in a
        /// catch-all to keep a failure from crashing the page.
        /// </summary>
        protected override async void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            try
            {
                // Only a change to true opens the sheet; setting it false does nothing here.
                if (propertyName == ShowBottomSheetNotificationsProperty.PropertyName && ShowBottomSheetNotifications)
                {
                    // Runs on the main thread since it creates and assigns views.
                    await Device.InvokeOnMainThreadAsync(() =>
                    {
                        // The sheet view is created once and reused on later openings; the binding
                        // context is reapplied each time because BindingContext may have changed
                        // since.
                        _routeNotificationsDetailsBottomSheetView ??= new RouteNotificationsDetailsBottomSheetView();
                        _routeNotificationsDetailsBottomSheetView?.SetBindingContext(BindingContext);
                        BottomSheetContent = _routeNotificationsDetailsBottomSheetView;
                    });
                }
                else if (propertyName == ScrollItemIndexProperty.PropertyName) await ScrollToTrafficMessageAsync();
            }
            catch { }
        }
    }
}
