/*
 * Shows up to three of the newest news items in a carousel region and chooses between cached and
 * backend data on each navigation. OnNavigatedTo reads an optional navigation flag, fills News
 * through the cache loader, the backend loader or both, and stops a performance metric for
 * whichever source finished the load. Both loaders sort by publication date, keep the first three
 * items and then call SetCarouselProperties, which derives the count, the visibility flags and the
 * control height from News.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Prism.Navigation;
using Prism.Events;
using BRIDATOR.FENREVO.Unterwegs.Common;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using Prism.Commands;
using Prism.Regions.Navigation;

namespace BRIDATOR.FENREVO.Unterwegs.NewsModule.ViewModels
{
    /// <summary>
    /// News carousel page view model.
    /// </summary>
    public class NewsCarouselPageViewModel : RegionModelBase
    {
        private readonly INewsManager _newsManager;
        private readonly IPerformanceManager _performanceManager;
        /// <summary>
        /// Each loader replaces this collection as a whole rather than editing it in place, so the
        /// private setter's reference check raises a change on every load.
        /// </summary>
        private ObservableCollection<NewsModel> _news;
        private int _newsControlHeight;
        private int _newsCount;
        private DelegateCommand<string> _openLinkCommand;
        private bool _showCarousel;
        private bool _showNoDataAvailableInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="NewsCarouselPageViewModel" /> class.
        /// </summary>
        /// <param name="log">Log Instance.</param>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="browser">Browserproxy.</param>
        /// <param name="newsManager">NewsManager.</param>
        public NewsCarouselPageViewModel(ILoggerProxy log, INavigationServiceProxy navigationService, IMatomoAnalyticsDecorator matomoAnalytics, IEventAggregator eventAggregator, IBrowserProxy browser, ISettings settings, INewsManager newsManager, IPerformanceManager performanceManager) : base(log, navigationService, matomoAnalytics, eventAggregator, settings, browser, null)
        {
            _newsManager = newsManager;
            _performanceManager = performanceManager;
            // Records the clicked URL as a usage event before handing it to the base class browser
            // helper; because the lambda is async, Execute returns at the first await.
            OpenLinkCommand = new DelegateCommand<string>(async (url) =>
            {
                _matomoAnalytics.TrackEvent(MatomoCategory.Usage, MatomoAction.NewsDetailsClicked, "URL: " + url);
                await OpenBrowser(url);
            });
        }

        /// <summary>
        /// Gets the news.
        /// </summary>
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
        /// Gets the news control height.
        /// </summary>
        public int NewsControlHeight
        {
            get => _newsControlHeight;
            set
            {
                if (_newsControlHeight == value)
                {
                    return;
                }

                _newsControlHeight = value;
                OnPropertyChanged(nameof(NewsControlHeight));
            }
        }

        /// <summary>
        /// Gets the news count.
        /// </summary>
        public int NewsCount
        {
            get => _newsCount;
            private set
            {
                if (_newsCount == value)
                {
                    return;
                }

                _newsCount = value;
                OnPropertyChanged(nameof(NewsCount));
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

        /// <summary>
        /// Gets if carousel should be shown.
        /// </summary>
        public bool ShowCarousel
        {
            get => _showCarousel;
            private set
            {
                if (_showCarousel == value)
                {
                    return;
                }

                _showCarousel = value;
                OnPropertyChanged(nameof(ShowCarousel));
            }
        }

        /// <summary>
        /// Gets if info no data available should be shown.
        /// </summary>
        public bool ShowNoDataAvailableInfo
        {
            get => _showNoDataAvailableInfo;
            private set
            {
                if (_showNoDataAvailableInfo == value)
                {
                    return;
                }

                _showNoDataAvailableInfo = value;
                OnPropertyChanged(nameof(ShowNoDataAvailableInfo));
            }
        }

        /// <inheritdoc />
        public override async void OnNavigatedTo(INavigationContext navigationContext)
        {
            // Starts as null so that a failure before the parameter is read is handled in the
            // finally block as an unflagged navigation: the indicator is stopped and no refresh
            // event is published.
            bool? navigateWithoutLoadingLatestData = null;
            try
            {
                await StartLoadingActivityIndicator();
                // Null, from a missing context or key, loads from cache and then from the backend;
                // true loads from cache only; false goes straight to the backend.
                navigateWithoutLoadingLatestData = navigationContext?.Parameters?.GetValue<bool?>("NavigateWithoutLoadingLatestData");

                if (navigateWithoutLoadingLatestData != false)
                {
                    await InitializeNewsAsyncFromCache();

                    // True means the page was revisited without a refresh: the cached items are
                    // enough, so the backend call and bridator metric are skipped.
                    if (navigateWithoutLoadingLatestData is true)
                    {
                        _performanceManager.StopMetricWithTimePerObjectsResultHandler(PerformanceMetric.RegionFenrevoNewsLoadingFromCache_OD, News?.Count ?? 0);
                        return;
                    }
                }

                // Reached for null and false; the backend result replaces whatever the cache step
                // showed, and the metric receives the item count, which is at most three.
                await InitializeNewsAsync();
                _performanceManager.StopMetricWithTimePerObjectsResultHandler(PerformanceMetric.RegionFenrevoNewsLoadingFromBackend_DD, News?.Count ?? 0);
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
            finally
            {
                if (navigateWithoutLoadingLatestData != true)
                {
                    StopLoadingActivityIndicator();
                }

                // The refresh event is published only when the caller passed the flag, true or
                // false, and this includes a caught error raised after the flag was read.
                if (navigateWithoutLoadingLatestData.HasValue)
                {
                    _eventAggregator.GetEvent<RegionContentRefreshedEvent>().Publish(new RegionContentRefreshedEventParams());
                }
            }
        }

        private async Task InitializeNewsAsync()
        {
            // Task.Run moves the fetch and sort off the calling thread, and the property
            // assignments below happen only after the await resumes.
            var newsData = await Task.Run(async () =>
            {
                var news = await _newsManager.GetNewsAsync();
                // A null result becomes an empty list. Sorting newest first before Take(3) means
                // that five items dated Monday to Friday leave Friday, Thursday and Wednesday.
                return (news ?? Enumerable.Empty<NewsModel>()).OrderByDescending(x => x.PublicationDate).ToList();
            });

            News = new ObservableCollection<NewsModel>(newsData.Take(3));
            SetCarouselProperties();
        }
        
        private async Task InitializeNewsAsyncFromCache()
        {
            // An already filled list is kept, so returning to the page with the flag set to true
            // reuses the items in memory instead of reading the cache again; a null or empty list
            // still triggers a cache read.
            if (News?.Any() is true)
            {
                return;
            }

            var newsData = await Task.Run(async () =>
            {
                var news =  await _newsManager.GetNewsFromCacheAsync();
                return (news ?? Enumerable.Empty<NewsModel>()).OrderByDescending(x => x.PublicationDate).ToList();
            });

            News = new ObservableCollection<NewsModel>(newsData.Take(3));
            SetCarouselProperties();
        }

        private void SetCarouselProperties()
        {
            // For example, three items give NewsCount 3 with the carousel shown and the no-data
            // info hidden, and zero items invert both flags. News is non-null here because both
            // loaders assign it before calling.
            NewsCount = News.Count;
            ShowCarousel = News.Count > 0;
            ShowNoDataAvailableInfo = News.Count == 0;
            SetNewsControlHeight();
        }

        private void SetNewsControlHeight()
        {
            // The taller 450 is used as soon as one shown item has a non-empty image URL,
            // otherwise 250. For example, three items with one image give 450, and an empty list
            // gives 250.
            NewsControlHeight = News.Any(n => !string.IsNullOrEmpty(n.UrlImg)) ? 450 : 250;
        }
    }
}
