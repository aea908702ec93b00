/*
 * Shows the favorite webcams of a user signed in to Civi and lets the user open a webcam's details
 * or toggle its favorite state. Navigation into the region reads the DataInitialized and
 * ShowWebcamsAsList parameters. When DataInitialized is true, it starts
 * InitializeFavoriteWebCamsAsync on a background task. WebCamCommand instead runs the Civi browser
 * login and then the same load. The load reads the cache and then the backend, and each result is
 * assigned to WebCams on the main thread as a new collection. The load's finally block stops the
 * loading indicator that either entry point started.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions.Navigation;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.Exceptions;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.WebCamModule.Implementations;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BRIDATOR.FENREVO.Unterwegs.WebCamModule.ViewModels
{
    [System.ComponentModel.Description(@"Webcams favorites page")]
    public class WebCamFavoritePageViewModel : RegionModelBase
    {
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly IPerformanceManager _performanceManager;
        private readonly IWebCamManager _webCamManager;
        private readonly ICiviManager _civiManager;
        private readonly IDiviManager _diviManager;
        private readonly IUserInfoService _userInfoService;
        private DelegateCommand webCamCommand;
        private bool showWebcamsAsList;
        private bool isUserLoggedIn;
        /// <summary>
        /// Replaced as a whole on every load instead of being edited in place, so bound views
        /// receive a new collection each time.
        /// </summary>
        private ObservableCollection<WebCamModel> webCams;

        public WebCamFavoritePageViewModel(ILoggerProxy log,
                                        INavigationServiceProxy navigationService,
                                        IMatomoAnalyticsDecorator matomoAnalytics,
                                        IEventAggregator eventAggregator,
                                        ICiviManager civiManager,
                                        LocalizationResourceManager localizationResourceManager,
                                        IWebCamManager webCamManager,
                                        IDiviManager diviManager,
                                        IUserInfoService userInfoService,
                                        IPerformanceManager performanceManager,
                                        ISettings settings = null
        ) : base(log, navigationService, matomoAnalytics, eventAggregator, settings)
        {
            _localizationResourceManager = localizationResourceManager;
            _webCamManager = webCamManager;
            _performanceManager = performanceManager;
            _civiManager = civiManager;
            _diviManager = diviManager;
            _userInfoService = userInfoService;

            // Attached to every loaded model as its ShowDetailsCommand. It passes the chosen
            // webcam, a List copy of the current WebCams and this view model's type. If WebCams is
            // still null, ToList throws and the error is only logged.
            ShowDetails = new DelegateCommand<WebCamModel>(async (model) =>
            {
                try
                {
                    await NavigationService.NavigateAsync("WebCamDetailsPage",
                        new NavigationParameters
                        {
                            { "PointOfInterest", model },
                            { "PointOfInterestNavigatorList", WebCams.ToList() },
                            { "OriginPageType", GetType() }
                        });
                }
                catch (Exception ex)
                {
                    _log.Error(ex.Message, ex);
                }
            });

            ChangeFavoriteCommand =
                new DelegateCommand<WebCamModel>((model) =>
                {
                    // The command returns at once, and the update, tracking and snack bar publish
                    // run on a thread-pool task that is not awaited. The snack bar text comes from
                    // TrackFavoriteWebcam and depends on model.IsFavorite as it stands after the
                    // update call.
                    Task.Run(async () =>
                    {
                        await _webCamManager.UpdateFavoriteWebCamAsync(model);

                        string message = MatomoTrackingHelper.TrackFavoriteWebcam(_matomoAnalytics, model.IsFavorite);
                        _eventAggregator.GetEvent<SnackBarMessageEvent>().Publish(
                            new SnackBarMessageEventParams(message));
                    });
                });

            WebCamCommand = new DelegateCommand(async () =>
            {
                try
                {
                    // Both this method's finally block and InitializeFavoriteWebCamsAsync's
                    // finally block stop the indicator, so it is also cleared when the Civi login
                    // call throws before the load starts.
                    await StartLoadingActivityIndicator();

                    _matomoAnalytics.TrackEvent(MatomoCategory.Navigation,
                        MatomoAction.ButtonClicked,
                        $"Webcams Favorite Page");

                    // The webcams load after the Civi browser login whatever bridator result, and the
                    // Divi login is attempted only if the Civi login succeeded and Divi is not
                    // already signed in.
                    bool civiLoginSuccess =
                        await _civiManager.LoginThroughBrowserAsync();
                    // The load catches and logs its own errors, so a failed load does not stop the
                    // Divi login step that follows.
                    await InitializeFavoriteWebCamsAsync();

                    if (civiLoginSuccess && !await _diviManager.IsUserLoggedInAsync())
                    {
                        await _diviManager.LoginThroughBrowserAsync();
                    }
                }
                catch (DiViUnavailableException)
                {
                    // This catch must stay above the general Exception catch, because C# rejects a
                    // specific catch placed after a general one. A Divi outage is shown as a
                    // localized snack bar message instead of only being logged.
                    _eventAggregator.GetEvent<SnackBarMessageEvent>().Publish(
                       new SnackBarMessageEventParams(_localizationResourceManager.GetValue(TranslationKeys.DiviErrorMessage)));
                }
                catch (Exception ex)
                {
                    _log.Error(ex.Message, ex);
                }
                finally
                {
                    StopLoadingActivityIndicator();
                }
            });
        }

        public DelegateCommand<WebCamModel> ChangeFavoriteCommand { get; }
        public DelegateCommand<WebCamModel> ShowDetails { get; }

        public DelegateCommand WebCamCommand
        {
            get => webCamCommand;
            set
            {
                // Assigning the instance that is already held raises no change notification.
                if (Equals(webCamCommand, value))
                    return;

                webCamCommand = value;
                OnPropertyChanged();
            }
        }

        public bool ShowWebcamsAsList
        {
            get => showWebcamsAsList;
            set
            {
                if (showWebcamsAsList == value)
                    return;
                showWebcamsAsList = value;
                OnPropertyChanged();
            }
        }

        public bool IsUserLoggedIn
        {
            get => isUserLoggedIn;
            set
            {
                if (isUserLoggedIn == value)
                    return;
                isUserLoggedIn = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<WebCamModel> WebCams
        {
            set
            {
                // ObservableCollection compares by reference, and every load builds a new
                // collection, so each load notifies even when the items are the same.
                if (Equals(WebCams, value))
                    return;
                webCams = value;
                OnPropertyChanged();
            }
            get => webCams;
        }

        public override async void OnNavigatedTo(INavigationContext navigationContext)
        {
            try
            {
                await StartLoadingActivityIndicator();

                base.OnNavigatedTo(navigationContext);

                // When the context or its parameters are null, the result is null rather than
                // false. A null or false DataInitialized skips the load. ShowWebcamsAsList falls
                // back to false in the same way.
                bool? dataInitialized = navigationContext?.Parameters?.GetValue<bool>("DataInitialized");
                ShowWebcamsAsList = navigationContext?.Parameters?.GetValue<bool>("ShowWebcamsAsList") ?? false;

                if (dataInitialized == true)
                {
                    // Fire-and-forget: navigation does not wait for the load, which logs bridator own
                    // errors.
                    _ = Task.Run(InitializeFavoriteWebCamsAsync);
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Loads the favorites from the backend inside a performance metric and sorts them with
        /// WebCamComparer. Models get ShowDetails attached before they are published. An empty
        /// result clears the list and shows the NotFavoriteWebCams snack bar message.
        /// </summary>
        private async Task GetWebCams()
        {
            _performanceManager.StartMetricWithTimePerObjectsResultHandler(PerformanceMetric.WebCamsFavoriteLoadingFromBackend_DD);

            var webCamModels =
                (await _webCamManager
                    .GetFavoriteWebCamsAsync()).OrderBy(x => x,
                    new WebCamComparer());
            if (webCamModels.Any())
            {
                // Each model gets the page's ShowDetails command so item views can open the
                // details page without their own navigation logic.
                webCamModels.ForEach((w) => { w.ShowDetailsCommand = ShowDetails; });

                Device.BeginInvokeOnMainThread(() => WebCams = new ObservableCollection<WebCamModel>(webCamModels));

                _performanceManager.StopMetricWithTimePerObjectsResultHandler(PerformanceMetric.WebCamsFavoriteLoadingFromBackend_DD, WebCams?.Count ?? 0);
            }
            else
            {
                Device.BeginInvokeOnMainThread(() => WebCams = new ObservableCollection<WebCamModel>());
                HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.NotFavoriteWebCams));
            }
        }

        /// <summary>
        /// Works like GetWebCams but reads the cache. An empty cache leaves WebCams untouched and
        /// shows no message, so the backend pass that follows decides the final list.
        /// </summary>
        private async Task GetWebCamsFromCache()
        {
            _performanceManager.StartMetricWithTimePerObjectsResultHandler(PerformanceMetric.WebCamsFavoriteLoadingFromCache_OD);

            var webCamModels =
                (await _webCamManager
                    .GetFavoriteWebCamsFromCacheAsync()).OrderBy(x => x,
                    new WebCamComparer());
            if (webCamModels.Any())
            {
                webCamModels.ForEach((w) => { w.ShowDetailsCommand = ShowDetails; });

                Device.BeginInvokeOnMainThread(() => WebCams = new ObservableCollection<WebCamModel>(webCamModels));

                _performanceManager.StopMetricWithTimePerObjectsResultHandler(PerformanceMetric.WebCamsFavoriteLoadingFromCache_OD, WebCams?.Count ?? 0);
            }
        }

        /// <summary>
        /// Copies the Civi login flag into IsUserLoggedIn, and a signed-out user gets an empty
        /// list. For a signed-in user, the cached favorites appear first and are then replaced by
        /// the backend result. Only the backend pass clears the list or reports that there are no
        /// favorites. Errors from either pass are logged, and the finally block stops the loading
        /// indicator whatever the outcome.
        /// </summary>
        private async Task InitializeFavoriteWebCamsAsync()
        {
            try
            {
                IsUserLoggedIn = _userInfoService.IsLoggedToCivi;

                if (IsUserLoggedIn)
                {
                    await GetWebCamsFromCache();
                    await GetWebCams();
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() => WebCams = new ObservableCollection<WebCamModel>());
                }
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
    }
}
