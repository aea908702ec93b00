/*
 * Backs the tabbed main page. On construction it takes the tab bar icon list from the injected
 * provider and exposes it as a bindable property. On each navigation to the page it reads an
 * optional "NavigateToTab" parameter. When that parameter holds a name, it publishes a
 * TabBarTabRequestedEvent through the shared event aggregator so that subscribers can switch tabs.
 */
using System;
using System.Collections.Generic;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions;
using Prism.Services;

namespace BRIDATOR.FENREVO.Unterwegs.Common.ViewModels
{
    public class TabbedMainPageViewModel : ViewModelBase
    {
        private IEnumerable<string> _Icons;

        public TabbedMainPageViewModel(
            ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            IThemeService themeService,
            IRegionManager regionManager,
            IAccessibilityService accessibilityService,
            ISettings settings,
            IBrowserProxy browserProxy,
            IPageDialogService pageDialogService,
            ITabbarInformationProvider tabbarIconProvider)
            : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, regionManager, accessibilityService, settings, browserProxy, pageDialogService)
        {
            // The icons are read once here, so later changes in the provider are not seen unless
            // Icons is set again.
            this.Icons = tabbarIconProvider.GetIcons();
        }

        public IEnumerable<string> Icons
        {
            get { return this._Icons; }
            set
            {
                // object.Equals defers to the sequence's own Equals. Unless that type overrides
                // it, only re-assigning the same instance is skipped, and a new sequence with
                // equal contents still raises PropertyChanged.
                if (object.Equals(this.Icons, value)) return;
                this._Icons = value;
                OnPropertyChanged();
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            
            // Prism's GetValue yields null for a missing string key. Null, empty or whitespace
            // names are ignored, so plain navigation here leaves the current tab as it is.
            var tabToOpen = parameters.GetValue<string>("NavigateToTab");
            if (!string.IsNullOrWhiteSpace(tabToOpen))
            {
                // The name is passed on unchecked, and subscribers must match it to a real tab.
                _eventAggregator.GetEvent<TabBarTabRequestedEvent>().Publish(new TabBarTabRequestedEventParams()
                {
                    TabName = tabToOpen
                });
            }
        }
    }
}
