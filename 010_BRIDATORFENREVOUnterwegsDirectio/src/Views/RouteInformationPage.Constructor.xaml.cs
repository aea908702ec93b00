/*
 * Wires the bound view model to the page once the XAML is loaded: it hands over the page's table
 * view and subscribes two handlers. Route property changes load notifications, show or hide
 * location progress, or alert on a delay, and each change then schedules a table refresh. A
 * successful save of the displayed route stops navigation, verifies the edit into a replacement
 * route, downloads, and may restart navigation. If the binding context is not this view model
 * type, nothing is wired.
 */
using System;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Managers;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms.Xaml;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views
{
    /// <summary>
    /// The route information page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RouteInformationPage : BaseRegionContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RouteInformationPage" /> class.
        /// </summary>
        public RouteInformationPage()
        {
            InitializeComponent();
            // BindingContext is set by the XAML loaded just before, so this cast must follow
            // InitializeComponent.
            RouteInformationPageViewModel? viewmodel = BindingContext as RouteInformationPageViewModel;

            if (viewmodel != null)
            {
                // The table view is stored so the view model can refresh it later; while it is
                // null the refresh below is skipped.
                viewmodel.TableView = TableView;

                viewmodel.PropertyChanged += async (x, y) =>
                {
                    if (y.PropertyName == nameof(viewmodel.Route))
                    {
                        if (viewmodel.Route != null)
                        {
                            // Resuming on the captured context lets ShowLocationProgress run there
                            // after the notifications are stored.
                            viewmodel.Route.Notifications = await new LoadRouteNotificationWorker(viewmodel.Route).StartWorker().ConfigureAwait(true);
                            ShowLocationProgress();
                        }
                    }
                    else if (y.PropertyName == nameof(viewmodel.Route.TripInfo.IsSameRoute) && viewmodel.Route != null)
                    {
                        // Progress stays visible unless Meta exists and navigation is granted; a
                        // false or null flag keeps it shown.
                        if (viewmodel.Meta != null && viewmodel.Meta.IsNavigationGranted == true)
                            HideLocationProgress();
                    }
                    else if (y.PropertyName == nameof(viewmodel.Route.TripInfo.IsRouteDelayed) && viewmodel.Route?.TripInfo.IsRouteDelayed == true)
                    {
                        await LocationErrorDisplayAlert(ThemeExtension.GetRouteCalculatedWithDelayString(), ThemeExtension.GetRouteCalculatedWithDelayErrorString()).ConfigureAwait(true);
                    }

                    // Tell the table view that the content and the layout of the cell has changed.
                    if (viewmodel != null && viewmodel.TableView != null)
                    {
                        // Every property change reaches this point, whichever branch above ran.
                        viewmodel.ScheduleTableRefresh();
                    }
                };
                viewmodel.SaveRouteActionSucceeded += async () =>
                {
                    // Acts only when the saved route has the same Id as the displayed one.
                    if (viewmodel != null && viewmodel.Route != null && viewmodel.EditedRoute != null && viewmodel?.Route?.Id == viewmodel?.EditedRoute?.Id)
                    {
                        NavigationManager.Instance.Stop();

                        // Route is replaced by the verifier result; a null result is logged and
                        // the handler returns with Route left null.
                        viewmodel.Route = new EditedRouteVerifierWorker(viewmodel.EditedRoute, viewmodel.Route).StartWorker().Result;
                        if (viewmodel.Route == null)
                        {
                            LogHandler.Instance.Log(new Exception("RouteInformationPage.StartTeleAtlasRouting. The route is null."), Common.Managers.LogLevel.Critcal);
                            return;
                        }

                        await viewmodel.Download().ConfigureAwait(false);

                        // Navigation stays stopped if the route is delayed or is not the same
                        // route.
                        if (viewmodel.Route.TripInfo.IsRouteDelayed == false && viewmodel.Route.TripInfo.IsSameRoute == true)
                            StartNavigation(CancelToken, true, isFirstRouteMatch: true);

                        await viewmodel.Download().ConfigureAwait(false);
                    }
                };
            }
        }
    }
}
