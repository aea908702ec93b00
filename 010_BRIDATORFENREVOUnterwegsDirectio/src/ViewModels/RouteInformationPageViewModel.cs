using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions.Navigation;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels
{
    /// <summary>
    /// Home block "Routes": the saved routes with their normal time and delay.
    /// </summary>
    public class RouteInformationPageViewModel : RegionModelBase
    {
        private readonly IRouteManager _routeManager;
        private readonly ITripManager _tripManager;

        private bool _isErrorCardVisible;
        private bool _isNoDelaysCardVisible;
        private bool _isNoMoreDelaysCardVisible;
        private bool _isNoRoutesCardVisible;
        private bool _isShowAllRoutesVisible;
        private ObservableCollection<RouteModel> _routes;
        private bool _routesLoading;

        /// <summary>
        /// Initializes a new instance of the <see cref="RouteInformationPageViewModel"/> class.
        /// </summary>
        public RouteInformationPageViewModel(ILoggerProxy log,
                                             INavigationServiceProxy navigationService,
                                             IMatomoAnalyticsDecorator matomoAnalytics,
                                             IEventAggregator eventAggregator,
                                             ISettings settings,
                                             IRouteManager routeManager,
                                             ITripManager tripManager)
            : base(log, navigationService, matomoAnalytics, eventAggregator, settings)
        {
            _routeManager = routeManager;
            _tripManager = tripManager;

            UpdateRoutesCommand = new DelegateCommand(async () => await Task.Run(() => LoadRoutesAsync(false)));
            AddRouteCommand = new DelegateCommand(async () => await NavigationService.NavigateAsync("RouteConfiguratioPage"));
            ShowAllRoutesCommand = new DelegateCommand(async () => await NavigationService.NavigateAsync("AllRoutesPage"));
            OpenDetailRouteInformationCommand = new DelegateCommand<RouteModel>(async route =>
                await NavigationService.NavigateAsync("RouteInformationDetails", new NavigationParameters
                {
                    { "RouteModel", route },
                    { "SavedRouteDetailsMode", true },
                }));
        }

        /// <summary>Opens route configuration for a new route.</summary>
        public DelegateCommand AddRouteCommand { get; }

        /// <summary>Whether loading the routes failed.</summary>
        public bool IsErrorCardVisible { get => _isErrorCardVisible; set => SetProperty(ref _isErrorCardVisible, value); }

        /// <summary>Whether there are routes and none of them is delayed.</summary>
        public bool IsNoDelaysCardVisible { get => _isNoDelaysCardVisible; set => SetProperty(ref _isNoDelaysCardVisible, value); }

        /// <summary>Whether some, but not all, routes are delayed.</summary>
        public bool IsNoMoreDelaysCardVisible { get => _isNoMoreDelaysCardVisible; set => SetProperty(ref _isNoMoreDelaysCardVisible, value); }

        /// <summary>Whether no route is saved.</summary>
        public bool IsNoRoutesCardVisible { get => _isNoRoutesCardVisible; set => SetProperty(ref _isNoRoutesCardVisible, value); }

        /// <summary>Whether the "show all" link is offered.</summary>
        public bool IsShowAllRoutesVisible { get => _isShowAllRoutesVisible; set => SetProperty(ref _isShowAllRoutesVisible, value); }

        /// <summary>Opens the details of a route.</summary>
        public DelegateCommand<RouteModel> OpenDetailRouteInformationCommand { get; }

        /// <summary>The saved routes.</summary>
        public ObservableCollection<RouteModel> Routes { get => _routes; set => SetProperty(ref _routes, value); }

        /// <summary>Whether the routes are loading.</summary>
        public bool RoutesLoading { get => _routesLoading; set => SetProperty(ref _routesLoading, value); }

        /// <summary>Opens all routes.</summary>
        public DelegateCommand ShowAllRoutesCommand { get; }

        /// <summary>Loads the routes again.</summary>
        public DelegateCommand UpdateRoutesCommand { get; }

        /// <summary>
        /// Loads the routes (from the cache only when asked to navigate without loading the latest
        /// data), then lets the home page go on with its next block.
        /// </summary>
        public override async void OnNavigatedTo(INavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            var fromCache = navigationContext?.Parameters?.GetValue<bool?>("NavigateWithoutLoadingLatestData") == true;
            await Task.Run(() => LoadRoutesAsync(fromCache));
            _eventAggregator.GetEvent<RegionContentRefreshedEvent>().Publish(new RegionContentRefreshedEventParams());
        }

        private async Task LoadRoutesAsync(bool fromCache)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    RoutesLoading = true;
                    IsErrorCardVisible = false;
                });

                var routes = (fromCache ? await _routeManager.GetRoutesFromCacheAsync() : await _routeManager.GetRoutesAsync())?.ToList();

                // The manager answers a failed load with null.
                if (routes == null)
                {
                    Device.BeginInvokeOnMainThread(() => IsErrorCardVisible = true);
                    return;
                }

                if (!fromCache)
                {
                    foreach (var route in routes)
                    {
                        await _routeManager.UpdateArrivalTimeAsync(route, _tripManager);
                    }
                }

                var delayed = routes.Count(route => route.TripInfo?.IsRouteDelayed == true);
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    IsNoRoutesCardVisible = routes.Count == 0;
                    IsShowAllRoutesVisible = routes.Count > 0;
                    IsNoDelaysCardVisible = routes.Count > 0 && delayed == 0;
                    IsNoMoreDelaysCardVisible = delayed > 0 && delayed != routes.Count;
                    Routes = new ObservableCollection<RouteModel>(routes);
                });
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsErrorCardVisible = true;
                    IsNoRoutesCardVisible = false;
                    IsNoDelaysCardVisible = false;
                    IsNoMoreDelaysCardVisible = false;
                });
            }
            finally
            {
                Device.BeginInvokeOnMainThread(() => RoutesLoading = false);
            }
        }
    }
}
