/*
 * Supplies traffic messages to the generic street-selection page, which groups them by the country
 * and road selectors given here. LoadItemsAsync caches the messages from the traffic manager and
 * fetches them again only when the cache is empty or the navigation asked for a refresh.
 * OnNavigatedTo reads the ForceRefresh parameter before calling the base navigation logic and
 * times that call as a performance metric.
 */
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using Prism.Events;
using Prism.Regions.Navigation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Helpers;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.ViewModels
{
    [Description("Traffic messages streets page")]
    public class TrafficNavigationPageViewModel : StreetSelectionPageViewModel<TrafficModel>
    {
        private readonly IPerformanceManager _performanceManager;
        private readonly ITrafficManager _trafficManager;
        /// <summary>
        /// Cached result of the last fetch. It is null before the first load.
        /// </summary>
        private IEnumerable<TrafficModel> _trafficModels;

        public TrafficNavigationPageViewModel(ILoggerProxy log, IBootstrapper bootstrapper,
            INavigationServiceProxy navigationService, IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator, LocalizationResourceManager localizationResourceManager,
            ISettings settings, ITrafficManager trafficManager, IRoadsManager roadsManager,
            IPerformanceManager performanceManager)
            : base(log, bootstrapper,
                navigationService, matomoAnalytics,
                eventAggregator, localizationResourceManager,
                settings, roadsManager,
                performanceManager)
        {
            _trafficManager = trafficManager;
            _performanceManager = performanceManager;
            ShowMessageAmountIcons = true;
        }

        /// <summary>
        /// Both selectors assume every message has a Road; a message without one would throw here.
        /// </summary>
        public override Func<TrafficModel, string> GetCountry() => x => x.Road.CountryCode;
        public override Func<TrafficModel, RoadModel> GetRoad() => x => x.Road;

        /// <summary>
        /// Both a null cache and an empty cache count as no data.
        /// </summary>
        public override bool HasData() => _trafficModels?.Any() ?? false;

        public override bool IsRequiredDataInitialized()
            => _bootstrapper.AppInitState.WebCamsInitialized;
        public override async Task<IEnumerable<TrafficModel>> LoadItemsAsync()
        {
            // A null _forceRefresh counts as false. For example, with five cached messages and no
            // ForceRefresh parameter, the cached list is returned without calling the manager.
            if (!HasData() || (_forceRefresh ?? false))
            {
                _trafficModels = await _trafficManager.GetRegularTrafficMessagesAsync();
            }
            return _trafficModels;
        }

        /// <summary>
        /// Set on each navigation. It stays null when no context or parameters arrive.
        /// </summary>
        private bool? _forceRefresh;


        public override void OnNavigatedTo(INavigationContext navigationContext)
        {
            try
            {
                // If the base navigation throws, Stop is skipped and the exception is only logged.
                _performanceManager.Start(PerformanceMetric.TrafficMessagesStreetsPageLoading_DD);
                // Set before base.OnNavigatedTo runs, so any load started during that call sees
                // the current refresh request.
                _forceRefresh = navigationContext?.Parameters?.GetValue<bool>("ForceRefresh");
                base.OnNavigatedTo(navigationContext);
                _performanceManager.Stop(PerformanceMetric.TrafficMessagesStreetsPageLoading_DD);
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }

        }
    }
}
