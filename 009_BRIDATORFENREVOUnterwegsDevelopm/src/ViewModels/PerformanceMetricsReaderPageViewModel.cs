/*
 * Shows the metrics collected by the performance manager as CSV text and shares that text through
 * the system share sheet. The text is rebuilt from the manager on every navigation to the page, so
 * it reflects the metrics at that moment. ShareCommand shares whatever text is current, and each
 * step logs its errors instead of throwing.
 */
using System;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using Prism.Events;
using Prism.Navigation;
using System.Windows.Input;
using Prism.Commands;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using Xamarin.Essentials.Interfaces;
using Xamarin.Essentials;

namespace BRIDATOR.FENREVO.Unterwegs.DevelopmentModule.ViewModels
{
    [System.ComponentModel.Description("Performance metrics reader page")]
    public class PerformanceMetricsReaderPageViewModel : ViewModelBase
    {
        private readonly IPerformanceManager _performanceManager;

        private readonly IShare _share;
        
        private string _performanceMetricsText;

        private ICommand _shareCommand;

        public PerformanceMetricsReaderPageViewModel(ILoggerProxy log, 
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            IThemeService themeService,
            IAccessibilityService accessibilityService,
            IPerformanceManager performanceManager,
            IShare share)
            : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService)
        {
            Title = "Performance metrics";
            IsTabBarMenuVisible = true;
            _performanceManager = performanceManager;
            _share = share;
            // The command exists from construction, so it is bound before any text has been
            // loaded.
            ShareCommand = new DelegateCommand(Share);
        }

        public string PerformanceMetricsText
        {
		    get => _performanceMetricsText; 
		    set => SetProperty( ref _performanceMetricsText, value);
        }

        public ICommand ShareCommand
        {
		    get => _shareCommand; 
		    set => SetProperty( ref _shareCommand, value);
        }

        /// <summary>
        /// async void like the other pages; errors are logged, and the text keeps bridator previous
        /// value if building the CSV throws.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            try
            {
                // The indicator is awaited before the synchronous ToCsvText call, so it is started
                // before the CSV is built.
                await StartActivityIndicator();

                PerformanceMetricsText = _performanceManager.ToCsvText();
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
            finally
            {
                // Runs even when ToCsvText throws, so the indicator never stays on.
                StopActivityIndicator();
            }
        }

        /// <summary>
        /// DelegateCommand takes an Action, hence async void. The catch keeps share errors from
        /// escaping to the synchronization context, where they would be rethrown.
        /// </summary>
        private async void Share()
        {
            try
            {
                await _share.RequestAsync(new ShareTextRequest { Text = PerformanceMetricsText });
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }
    }
}
