using System;
using System.Collections.ObjectModel;
using System.Linq;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels
{
    /// <summary>
    /// All saved routes with their current trip times, as the home block shows them.
    /// </summary>
    public class AllRoutesPageViewModel : ViewModelBase
    {
        private readonly IRouteManager _routeManager;
        private readonly ITripManager _tripManager;
        private ObservableCollection<RouteModel> _routes;

        /// <summary>
        /// Initializes a new instance of the <see cref="AllRoutesPageViewModel"/> class.
        /// </summary>
        public AllRoutesPageViewModel(ILoggerProxy log,
                                      INavigationServiceProxy navigationService,
                                      IMatomoAnalyticsDecorator matomoAnalytics,
                                      IEventAggregator eventAggregator,
                                      IThemeService themeService,
                                      IAccessibilityService accessibilityService,
                                      ISettings settings,
                                      IRouteManager routeManager,
                                      ITripManager tripManager)
            : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings)
        {
            _routeManager = routeManager;
            _tripManager = tripManager;
            OpenDetailRouteInformationCommand = new DelegateCommand<RouteModel>(async route =>
                await NavigationService.NavigateAsync("RouteInformationDetails", new NavigationParameters
                {
                    { "RouteModel", route },
                    { "SavedRouteDetailsMode", true },
                }));
        }

        /// <summary>Opens the details of a route.</summary>
        public DelegateCommand<RouteModel> OpenDetailRouteInformationCommand { get; }

        /// <summary>The saved routes.</summary>
        public ObservableCollection<RouteModel> Routes { get => _routes; set => SetProperty(ref _routes, value); }

        /// <inheritdoc />
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                var routes = (await _routeManager.GetRoutesFromCacheAsync())?.ToList() ?? new System.Collections.Generic.List<RouteModel>();
                foreach (var route in routes)
                {
                    await _routeManager.UpdateArrivalTimeAsync(route, _tripManager);
                }

                Routes = new ObservableCollection<RouteModel>(routes);
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }
    }
}
