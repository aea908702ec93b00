/*
 * Abstract base for bindable view models. It holds shared services, busy-indicator flags and
 * helpers for navigation and opening a browser. Property setters raise change notification only
 * when the value really changes. Start methods set their indicator on the main thread and then
 * wait 200 ms, while stop methods clear it without waiting. OpenBrowser wraps the browser call in
 * the loading indicator so it is cleared even when opening fails. Two static flags are shared by
 * every instance and carry navigation context between pages.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Prism.Commands;
using Prism.Events;
using Prism.Regions.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    public abstract class CommonModelBase : NotifyPropertyChanged
    {
        protected readonly IBrowserProxy _browserProxy;
        protected readonly IEventAggregator _eventAggregator;
        protected readonly ILoggerProxy _log;
        protected readonly IMatomoAnalyticsDecorator _matomoAnalytics;
        protected readonly ISettings _settings;
        /// <summary>
        /// Optional; only the iOS branch of OpenFenrevoShopAsync uses it.
        /// </summary>
        private readonly IPageDialogService _pageDialogService;

        private ICommand _editLocationCommand;
        private bool _isActivityIndicatorRunning;
        private bool _isGestureEnabled;
        private bool _isLoadingActivityIndicatorRunning;

        /// <summary>
        /// Settings, browser proxy and page dialog service default to null, so subclasses that use
        /// OpenBrowser or OpenFenrevoShopAsync must supply them.
        /// </summary>
        public CommonModelBase(ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            ISettings settings = default,
            IBrowserProxy browserProxy = default,
            IPageDialogService pageDialogService = default)
        {
            _log = log;
            _matomoAnalytics = matomoAnalytics;
            _eventAggregator = eventAggregator;
            _browserProxy = browserProxy;
            _settings = settings;
            _pageDialogService = pageDialogService;
            NavigationService = navigationService;

            // The static flag is set before navigation starts, so it is already true when the
            // Location page is reached, and it stays true until other code resets it.
            EditLocationCommand = new DelegateCommand(async () =>
            {
                _log.Info("Navigate from here to location page", null);

                IsNavigatedToEditLocation = true;
                await NavigationService.NavigateAsync("Location");
            });
        }

        public ICommand EditLocationCommand
        {
            get => _editLocationCommand;
            set
            {
                // Equals avoids a change notification when the same command instance is assigned
                // again.
                if (Equals(_editLocationCommand, value))
                    return;
                _editLocationCommand = value;
                OnPropertyChanged();
            }
        }

        public bool IsActivityIndicatorRunning
        {
            get => _isActivityIndicatorRunning;
            set
            {
                if (_isActivityIndicatorRunning == value)
                    return;

                _isActivityIndicatorRunning = value;
                OnPropertyChanged();
            }
        }

        public bool IsGestureEnabled
        {
            get => _isGestureEnabled;
            set
            {
                if (_isGestureEnabled == value)
                    return;

                _isGestureEnabled = value;
                OnPropertyChanged();
            }
        }

        public bool IsLoadingActivityIndicatorRunning
        {
            get => _isLoadingActivityIndicatorRunning;
            set
            {
                if (_isLoadingActivityIndicatorRunning == value)
                    return;

                _isLoadingActivityIndicatorRunning = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Static, so it is shared by all subclasses and instances for the whole app session and is
        /// not reset here.
        /// </summary>
        protected static bool IsNavigatedFromRouteToAddDestination { get; set; }

        protected static bool IsNavigatedToEditLocation { get; set; }

        protected INavigationServiceProxy NavigationService { get; }

        public async Task StartActivityIndicator()
        {
            // BeginInvokeOnMainThread only queues the change; the 200 ms delay gives the indicator
            // time to show before the caller continues.
            Device.BeginInvokeOnMainThread(() => { IsActivityIndicatorRunning = true; });
            //simulate a delay (in case of inner page navigation)
            await Task.Delay(200);
        }

        public async Task StartLoadingActivityIndicator()
        {
            Device.BeginInvokeOnMainThread(() => { IsLoadingActivityIndicatorRunning = true; });

            await Task.Delay(200);
        }

        public void StopActivityIndicator()
        {
            // Clears the flag on the main thread with no delay, unlike the start methods.
            Device.BeginInvokeOnMainThread(() => { IsActivityIndicatorRunning = false; });
        }

        public void StopLoadingActivityIndicator()
        {
            Device.BeginInvokeOnMainThread(() => { IsLoadingActivityIndicatorRunning = false; });
        }

        /// <summary>
        /// On iOS an alert is shown and awaited before the shop link opens; other platforms open
        /// the link at once.
        /// </summary>
        protected async Task OpenFenrevoShopAsync()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                await _pageDialogService.DisplayAlertAsync(TranslationHelper.GetResource(TranslationKeys.MessageInfo),
                                                                   TranslationHelper.GetResource(TranslationKeys.PayPalPaymentAlert), "OK");
            }

            await OpenBrowser(TranslationHelper.GetResource(TranslationKeys.FenrevoWebshopLink));
        }

        protected async Task OpenBrowser(string url)
        {
            try
            {
                // Started inside try, so the finally block clears the indicator even when opening
                // fails; errors are logged and not rethrown, so callers cannot tell that it
                // failed.
                await StartLoadingActivityIndicator();

                await _browserProxy.OpenAsync(url);
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
            finally
            {
                StopLoadingActivityIndicator();
            }
        }

        /// <summary>
        /// Each subclass decides how a snackbar message, its optional action and its visibility are
        /// shown.
        /// </summary>
        protected abstract void HandleSnackBarMessage(string message = null, string commandText = null, Action action = null, bool showSnackBar = true);

        /// <summary>
        /// Only an explicit false result is logged, using the Error the result carries; all other
        /// outcomes are ignored.
        /// </summary>
        protected virtual void RegionNavigationCallback(IRegionNavigationResult result)
        {
            var exceptions = result.Error;
            var requestSuccessful = result.Result;

            if (requestSuccessful == false)
            {
                _log.Error(exceptions.Message, exceptions);
            }
        }
    }
}
