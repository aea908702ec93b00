/*
 * Shows the full news list, newest first, on a tab page and refreshes it each time the page
 * appears. OnAppearing checks network access and, when online, runs two loads in sequence on a
 * worker thread: first the cached items for a quick display, then the backend items. Each load
 * goes through InitializeNewsAsync and replaces News on the main thread. When offline it only sets
 * IsOffline and leaves the current list untouched.
 */
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using Prism.Commands;
using Prism.Events;
using Prism.Services;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.NewsModule.ViewModels
{
    [Description("News page")]
    public class NewsPageViewModel : ViewModelBase
    {
        private readonly IConnectivity _connectivity;
        private readonly ILoggerProxy _logger;
        private readonly INewsManager _newsManager;
        private bool _isOffline;
        /// <summary>
        /// Replaced, not edited, on each load; unlike the carousel, this list keeps every item.
        /// </summary>
        private ObservableCollection<NewsModel> _news;
        private DelegateCommand<string> _openLinkCommand;

        public NewsPageViewModel(
            ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            ISettings settings,
            IEventAggregator eventAggregator,
            IAccessibilityService accessibilityService,
            IThemeService themeService,
            IBrowserProxy browserProxy,
            INewsManager newsManager,
            IConnectivity connectivity,
            IPageDialogService pageDialogService) : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings, browserProxy, pageDialogService)
        {
            IsTabBarMenuVisible = true;
            _logger = log;
            _newsManager = newsManager;
            _connectivity = connectivity;

            // Logs the clicked URL as a usage event and then opens it through the injected browser
            // proxy captured by the lambda.
            OpenLinkCommand = new DelegateCommand<string>(async (url) =>
            {
                _matomoAnalytics.TrackEvent(MatomoCategory.Usage, MatomoAction.NewsDetailsClicked, "URL: " + url);
                await browserProxy.OpenAsync(url);
            });
        }

        public bool IsOffline
        {
            get => _isOffline;
            set
            {
                if (_isOffline == value)
                {
                    return;
                }

                _isOffline = value;
                OnPropertyChanged(nameof(IsOffline));
            }
        }

        public ObservableCollection<NewsModel> News
        {
            get => _news;
            private set
            {
                if (Equals(News, value))
                {
                    return;
                }

                _news = value;
                OnPropertyChanged(nameof(News));
            }
        }

        /// <summary>
        /// Gets the open link command for news
        /// </summary>
        /// <value>The open link command.</value>
        public DelegateCommand<string> OpenLinkCommand
        {
            get => _openLinkCommand;
            set
            {
                if (Equals(OpenLinkCommand, value))
                {
                    return;
                }
                _openLinkCommand = value;
                OnPropertyChanged(nameof(OpenLinkCommand));
            }
        }

        public override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                await StartLoadingActivityIndicator();

                // Any state other than Internet, for example ConstrainedInternet or Local, counts
                // as offline and skips both loads.
                IsOffline = _connectivity.NetworkAccess != NetworkAccess.Internet;

                if (!IsOffline)
                {
                    // Both loads run in order on one worker task; if the cache read throws, the
                    // backend read is skipped and the error is logged below.
                    await Task.Run(async () =>
                    {
                        await InitializeNewsAsync();
                        // Update news from backend after initial display
                        await InitializeNewsAsync(true);
                    });
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
            finally
            {
                // Runs after both loads finish or after a failure, so the indicator spans both the
                // cache step and the backend step.
                StopLoadingActivityIndicator();
            }
        }

        private async Task InitializeNewsAsync(bool requestBackendUpdate = false)
        {
            IEnumerable<NewsModel> news;
            if (requestBackendUpdate)
            {
                // A null result from either source becomes empty, which clears the shown list
                // rather than keeping the previous items.
                news = await _newsManager.GetNewsAsync() ?? Enumerable.Empty<NewsModel>();
            }
            else
            {
                news = await _newsManager.GetNewsFromCacheAsync() ?? Enumerable.Empty<NewsModel>();
            }

            // This method runs on the worker thread started in OnAppearing, so the assignment and
            // its change notification are marshalled to the main thread for the bound view.
            await Device.InvokeOnMainThreadAsync(() => (News = new ObservableCollection<NewsModel>(news.OrderByDescending(x => x.PublicationDate))));            
        }
    }
}
