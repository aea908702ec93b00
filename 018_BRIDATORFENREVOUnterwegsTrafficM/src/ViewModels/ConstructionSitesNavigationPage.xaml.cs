/*
 * A view model for a street-selection page of construction sites, built on a generic base class
 * for street selection. OnNavigatedTo stores the ForceRefresh and QueryBuilder navigation
 * parameters in fields, then calls the base navigation handler inside a performance measurement.
 * LoadItemsAsync reads those fields: it fetches the sites when none are cached or a refresh is
 * forced, publishes their overall kilometre range, and returns the sites narrowed by the query
 * builder if one was passed. The cached site list is kept across navigations and is reused unless
 * a refresh is forced.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.TrafficModule.Events;
using Prism.Events;
using Prism.Regions.Navigation;
using Xamarin.CommunityToolkit.Helpers;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.ViewModels
{
    [Description("Construction sites streets page")]
    public class ConstructionSitesNavigationPageViewModel : StreetSelectionPageViewModel<ConstructionSiteModel>
    {
        private readonly IConstructionSitesManager _constructionSitesManager;
        private readonly IPerformanceManager _performanceManager;
        /// <summary>
        /// A cache of the last fetched sites. A null or empty cache is treated as "no data" and
        /// causes a fetch.
        /// </summary>
        private IEnumerable<ConstructionSiteModel> _constructionSites;
        /// <summary>
        /// This is null when the navigation context or its parameters are null. Only an explicit
        /// true forces a reload.
        /// </summary>
        private bool? _forceRefresh;
        /// <summary>
        /// When this is null, LoadItemsAsync returns every cached site unfiltered.
        /// </summary>
        private QueryBuilder<ConstructionSiteModel> _queryBuilder;

        public ConstructionSitesNavigationPageViewModel(
            ILoggerProxy log,
            IBootstrapper bootstrapper,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            LocalizationResourceManager localizationResourceManager,
            ISettings settings,
            IRoadsManager roadsManager,
            IPerformanceManager performanceManager,
            IConstructionSitesManager constructionSitesManager)
            : base(log, bootstrapper, navigationService, matomoAnalytics, eventAggregator, localizationResourceManager, settings, roadsManager, performanceManager)
        {
            _constructionSitesManager = constructionSitesManager;
            _performanceManager = performanceManager;
            ShowMessageAmountIcons = true;
        }

        public override Func<ConstructionSiteModel, string> GetCountry()
        {
            return x => x.Road.CountryCode;
        }

        public override Func<ConstructionSiteModel, RoadModel> GetRoad()
        {
            return x => x.Road;
        }

        public override bool HasData()
        {
            // This returns false both when nothing has been fetched yet and when the fetch
            // returned an empty list.
            return _constructionSites?.Any() ?? false;
        }

        public override bool IsRequiredDataInitialized()
        {
            return _bootstrapper.AppInitState.WebCamsInitialized;
        }

        public override async Task<IEnumerable<ConstructionSiteModel>> LoadItemsAsync()
        {
            if (!HasData() || _forceRefresh == true)
            {
                // For example, the first visit fetches because the cache is null, and a later
                // visit with ForceRefresh false reuses the cache. If a fetch returns no sites, the
                // next load fetches again. A range of KmFrom 12.4 to KmTo 87.1 is published as
                // "12" and "88", and both values are null when there is no data.
                _constructionSites = await _constructionSitesManager.GetConstructionSitesAsync();
            }

            // Offers the kilometre range of all sites to the tab page's filter, which keeps the
            // first range as its defaults.
            _eventAggregator.GetEvent<CreateTrafficMessagesFilterContentEvent>().Publish(new CreateTrafficMessagesFilterEventParams(
                HasData() ? Math.Floor(_constructionSites.Min(x => x.KmFrom)).ToString(CultureInfo.InvariantCulture) : null,
                HasData() ? Math.Ceiling(_constructionSites.Max(x => x.KmTo)).ToString(CultureInfo.InvariantCulture) : null));

            // The km filter confirmed on the tab page narrows the list.
            return _queryBuilder == null ? _constructionSites : _constructionSites?.Where(_queryBuilder.PrepareQuery());
        }

        public override void OnNavigatedTo(INavigationContext navigationContext)
        {
            try
            {
                // The parameters are stored before base.OnNavigatedTo runs, so any load that the
                // base call starts sees the current refresh flag and filter.
                _forceRefresh = navigationContext?.Parameters?.GetValue<bool>("ForceRefresh");
                _queryBuilder = navigationContext?.Parameters?.GetValue<QueryBuilder<ConstructionSiteModel>>("QueryBuilder");

                // The timing covers only the base call. If that call throws, Stop is skipped and
                // the exception goes to the catch block.
                _performanceManager.Start(PerformanceMetric.ConstructionSitesStreetsPageLoading_DD, null);
                base.OnNavigatedTo(navigationContext);
                _performanceManager.Stop(PerformanceMetric.ConstructionSitesStreetsPageLoading_DD, null);
            }
            catch (Exception exc)
            {
                // Exceptions are logged and swallowed, so a failed navigation leaves the page
                // without an error being rethrown.
                _log.Error(exc.Message, exc);
            }
        }
    }
}
