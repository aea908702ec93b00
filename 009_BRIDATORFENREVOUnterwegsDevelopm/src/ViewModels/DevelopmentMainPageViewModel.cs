/*
 * A view model for a development page that offers three commands, each navigating to its own fixed
 * route. The constructor passes its dependencies to ViewModelBase, sets the title and creates the
 * commands once. The command properties raise PropertyChanged only when they get a different
 * value, so bindings refresh when a command is replaced.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using Prism.Commands;
using Prism.Events;
using System.ComponentModel;

namespace BRIDATOR.FENREVO.Unterwegs.DevelopmentModule.ViewModels
{
    [Description("Development page")]
    public class DevelopmentMainPageViewModel : ViewModelBase
    {
        public DevelopmentMainPageViewModel(
            ILoggerProxy log,
            IMatomoAnalyticsDecorator matomoAnalytics,
            INavigationServiceProxy navigationService,
            IEventAggregator eventAggregator,
            ISettings settings,
            IAccessibilityService accessibilityService,
            IThemeService themeService)
            : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings)
        {
            Title = "Development";
            // Each lambda awaits NavigationService.NavigateAsync with a route string and no
            // parameters, so the route names must match registered pages.
            LogViewer = new DelegateCommand(async () => await NavigationService.NavigateAsync("LogView"));
            PerformanceMetricsViewer = new DelegateCommand(async () => await NavigationService.NavigateAsync("PerformanceMetricsReaderView"));
            MapPoc = new DelegateCommand(async () => await NavigationService.NavigateAsync("MapPoc"));
        }

        /// <summary>
        /// Backing field for LogViewer, set once by the constructor through the property setter.
        /// </summary>
        private DelegateCommand logViewer;
        public DelegateCommand LogViewer
        {
            get => logViewer;
            set
            {
                // Equals returns true when both are the same instance or both are null, so
                // reassigning the current command returns before any notification fires.
                if (Equals(logViewer, value))
                {
                    return;
                }

                logViewer = value;
                OnPropertyChanged(nameof(LogViewer));
            }
        }

        private DelegateCommand mapPoc;
        public DelegateCommand MapPoc
        {
            get => mapPoc;
            set
            {
                // Same guard as LogViewer: an unchanged value raises no PropertyChanged event.
                if (Equals(mapPoc, value))
                {
                    return;
                }

                mapPoc = value;
                OnPropertyChanged(nameof(MapPoc));
            }
        }

        private DelegateCommand performanceMetricsViewer;
        public DelegateCommand PerformanceMetricsViewer
        {
            get => performanceMetricsViewer;
            set
            {
                // Same guard again: only a different command notifies bindings.
                if (Equals(performanceMetricsViewer, value))
                {
                    return;
                }

                performanceMetricsViewer = value;
                OnPropertyChanged(nameof(PerformanceMetricsViewer));
            }
        }
    }
}
