/*
 * View model for a page that shows the web route planner. The constructor reads the localized
 * title and the planner URL once and exposes the URL through a change-notifying property for the
 * view to bind.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using Prism.Events;
using System.ComponentModel;
using Xamarin.CommunityToolkit.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels
{
    /// <summary>
    /// Shows the web route planner; bridator address comes from global settings.
    /// </summary>
    [Description("VAO library (web version)")]
    public class RoutePlannerPageViewModel : Common.Implementations.ViewModelBase
    {
        private string _routeplannerUrl;
        
        public RoutePlannerPageViewModel(
                ILoggerProxy log,
                INavigationServiceProxy navigationService,
                IMatomoAnalyticsDecorator matomoAnalytics,
                IEventAggregator eventAggregator,
                IThemeService themeService,
                IAccessibilityService accessibilityService,
                LocalizationResourceManager localizationResourceManager,
                ISettings settings = null
            ) : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings)
        {
            // The title is read once through the resource manager, in the culture current at
            // construction time.
            Title = localizationResourceManager.GetValue(TranslationKeys.VaoRouteplanerPageTitle);
            // Copied once here, so later changes to global settings reach the page only if
            // RouteplanerUrl is set again.
            RouteplanerUrl = settings.Global().RouteplanerUrl;
        }

        public string RouteplanerUrl
        {
            get { return _routeplannerUrl; }
            set
            {
                // Ordinal comparison: only an exact text change raises PropertyChanged, and a
                // change in letter case counts as a change.
                if (string.Equals(_routeplannerUrl, value, StringComparison.Ordinal))
                {
                    return;
                }

                _routeplannerUrl = value;
                OnPropertyChanged(nameof(RouteplanerUrl));
            }
        }
    }
}
