/*
 * Shows webcams in a carousel of pages holding four cameras each. The cameras come either from a
 * list passed in the navigation parameters or from the signed-in user's favorites, read from the
 * cache, the backend or both. OnNavigatedTo first runs GetParameters, which sets the origin and
 * the flags that every later branch reads, so it must run before any loader. Each loader ends in
 * CreateCarouselListAsync, which can sort the models, attaches ShowDetails to each one, splits
 * them into pages and assigns the result on the main thread. When there is nothing to show,
 * SetEmptyCamsText or EnsureUserIsLoggedIn fills in the info text and the action button.
 */
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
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
using BRIDATOR.FENREVO.Unterwegs.WebCamModule.Implementations;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions;
using Prism.Regions.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using static BRIDATOR.FENREVO.Unterwegs.Common.RESX.TranslationKeys;


namespace BRIDATOR.FENREVO.Unterwegs.WebCamModule.ViewModels
{
    /// <summary>
    /// Fields set by one navigation stay on the instance, and GetParameters only partly resets
    /// them, so a later navigation can reuse earlier values.
    /// </summary>
    public class WebCamCarouselPageViewModel : RegionModelBase
    {
        #region Constructors

        public WebCamCarouselPageViewModel(
            ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            IWebCamManager webCamManager,
            IUserInfoService userInfoService,
            ICiviManager civiManager,
            IDiviManager diviManager,
            IPerformanceManager performanceManager,
            LocalizationResourceManager localizationResourceManager,
            ISettings settings = null) : base(log, navigationService, matomoAnalytics, eventAggregator, settings)
        {
            _webCamManager = webCamManager;
            _userInfoService = userInfoService;
            _civiManager = civiManager;
            _diviManager = diviManager;
            _performanceManager = performanceManager;
            _localizationResourceManager = localizationResourceManager;

            // Runs on the thread pool and logs any exception instead of rethrowing it. The
            // published event carries the origin, the tapped model and the flattened list of every
            // camera in the carousel, so the details page gets its neighbours as well.
            ShowDetails = new DelegateCommand<WebCamModel>(async (model) =>
            {
                await Task.Run(() =>
                {
                    try
                    {
                        // Cleared when the WebCamClickable parameter is false; taps then do
                        // nothing.
                        if (_isWebCamClickable)
                        {
                            // The empty slots of the last page are left out of this flattened list.
                            var allWebCams = WebCamsCarousel?.SelectMany(x => new[] { x.Cam1, x.Cam2, x.Cam3, x.Cam4 }).Where(x => x != null).ToList();
                            _eventAggregator.GetEvent<ShowWebCamPageContentEvent>()
                            .Publish(new ShowWebCamDetailsPageEventParams(_origin, model, allWebCams));
                        }
                    }
                    catch (Exception e)
                    {
                        _log.Error(e.Message, e);
                    }
                });
            });

            // The inner task is not awaited, so the command returns at once while the update,
            // tracking and snack bar message happen in the background.
            ChangeFavoriteCommand = new DelegateCommand<WebCamModel>((model) =>
            {
                Task.Run(async () =>
                {
                    await _webCamManager.UpdateFavoriteWebCamAsync(model);
                    // The tracking helper also returns the snack bar text, chosen from
                    // model.IsFavorite as it stands after the update.
                    var message = Common.Helpers.MatomoTrackingHelper.TrackFavoriteWebcam(_matomoAnalytics, model.IsFavorite);
                    _eventAggregator.GetEvent<SnackBarMessageEvent>().Publish(new SnackBarMessageEventParams(message));
                });
            });
        }

        #endregion

        #region Public Properties

        public DelegateCommand<WebCamModel> ChangeFavoriteCommand { get; }
        /// <summary>
        /// False when the list is null or empty. It counts every camera in the carousel, including
        /// cameras passed as a parameter, not only favorites.
        /// </summary>
        public bool FavoriteCamerasExist => WebCamsCarousel?.Any() == true;

        public bool IsUserLoggedIntoCivi
        {
            get => _isUserLoggedIntoCivi;
            set
            {
                if (_isUserLoggedIntoCivi == value)
                {
                    return;
                }
                _isUserLoggedIntoCivi = value;
                OnPropertyChanged(nameof(IsUserLoggedIntoCivi));
            }
        }

        public bool ShowCarouselTextIndicator
        {
            get => _showCarouselTextIndicator;
            set
            {
                if (_showCarouselTextIndicator == value)
                {
                    return;
                }
                _showCarouselTextIndicator = value;
                OnPropertyChanged(nameof(ShowCarouselTextIndicator));
            }
        }

        public DelegateCommand<WebCamModel> ShowDetails { get; }
        public DelegateCommand WebCamCommand
        {
            get => _webCamCommand;
            set
            {
                if (Equals(_webCamCommand, value))
                {
                    return;
                }
                _webCamCommand = value;
                OnPropertyChanged(nameof(WebCamCommand));
            }
        }

        public string WebCamCommandText
        {
            get => _webCamCommandText;
            set
            {
                if (string.Equals(_webCamCommandText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _webCamCommandText = value;
                OnPropertyChanged(nameof(WebCamCommandText));
            }
        }

        public string WebcamInfoText
        {
            get => _webcamInfoText;
            set
            {
                if (string.Equals(_webcamInfoText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _webcamInfoText = value;

                OnPropertyChanged(nameof(WebcamInfoText));
            }
        }

        public List<WebCamCarouselItemModel> WebCamsCarousel
        {
            set
            {
                // Equals compares references here, so a new list instance always raises
                // notifications even if its content is unchanged.
                if (Equals(WebCamsCarousel, value))
                {
                    return;
                }

                _webCamsCarousel = value;
                // FavoriteCamerasExist is derived from the list, so bridator notification is
                // raised with every list change.
                OnPropertyChanged(nameof(FavoriteCamerasExist));
                OnPropertyChanged(nameof(WebCamsCarousel));
            }
            get => _webCamsCarousel;
        }

        public int WebCamsCount
        {
            set
            {
                if (_webCamsCount == value)
                {
                    return;
                }

                _webCamsCount = value;
                OnPropertyChanged(nameof(WebCamsCount));
            }
            get => _webCamsCount;
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Declared async void, so callers cannot await it; the catch below keeps exceptions from
        /// escaping. The origin decides the path: non-main-page origins use the passed list, and
        /// the main page uses the cache, the backend or both, depending on
        /// NavigateWithoutLoadingLatestData.
        /// </summary>
        public override async void OnNavigatedTo(INavigationContext navigationContext)
        {
            try
            {
                base.OnNavigatedTo(navigationContext);
                await StartLoadingActivityIndicator();

                GetParameters(navigationContext);

                IsUserLoggedIntoCivi = _userInfoService.IsLoggedToCivi;

                // For any other origin the cameras come from the WebCamModels parameter, not from
                // the manager.
                if (_origin != ShowWebCamOrigin.MainPage)
                {
                    var showWebCams = true;
                    if (_origin == ShowWebCamOrigin.FavoriteWebCams)
                    {
                        // Sets the login prompt before loading. For FavoriteWebCams the passed
                        // list is only shown to a signed-in user.
                        EnsureUserIsLoggedIn();
                        showWebCams = _userInfoService.IsLoggedToCivi;
                    }

                    await InitializeWebCamsFromParameter(showWebCams);
                }
                else
                {
                    // Does nothing when the user is signed in, so a text or command set earlier
                    // stays.
                    EnsureUserIsLoggedIn();

                    // Flag values: null skips the cache, false loads the cache and then the
                    // backend, and true loads only the cache and returns below.
                    if (_navigateWithoutLoadingLatestData != false)
                    {
                        await InitializeWebCamsFromCacheAsync();

                        if (_navigateWithoutLoadingLatestData == true)
                        {
                            _performanceManager.StopMetricWithTimePerObjectsResultHandler(PerformanceMetric.WebCamsCarouselPageLoadingFromMainPageFromCache_OD, WebCamsCount);
                            return;
                        }
                    }

                    // _dataInitialized may be null, and comparing with true treats null as not
                    // initialized.
                    if (_dataInitialized == true && _userInfoService.IsLoggedToCivi)
                    {
                        await InitializeWebCamCarouselAsync();
                        _performanceManager.StopMetricWithTimePerObjectsResultHandler(PerformanceMetric.WebCamsCarouselPageLoadingFromMainPageFromBackend_DD, WebCamsCount);
                    }
                }
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
            finally
            {
                // On the cache-only path (flag true) the indicator is not stopped here.
                if (_navigateWithoutLoadingLatestData != true)
                {
                    StopLoadingActivityIndicator();
                }

                // The refresh event is only raised for the main page when the flag was given,
                // whether true or false.
                if (_origin == ShowWebCamOrigin.MainPage && _navigateWithoutLoadingLatestData != null)
                {
                    _eventAggregator.GetEvent<RegionContentRefreshedEvent>().Publish(new RegionContentRefreshedEventParams());
                }
            }
        }

        /// <summary>
        /// Example: 10 models give pages at i = 0, 4 and 8, so 3 pages; the last page holds Cam1
        /// and Cam2 and leaves Cam3 and Cam4 null, and WebCamsCount becomes 10. Null or empty input
        /// gives an empty list and a count of 0.
        /// </summary>
        private async Task CreateCarouselListAsync(IEnumerable<WebCamModel> models)
        {
            var carouselList = new List<WebCamCarouselItemModel>();
            var cameraCount = 0;
            if (models?.Any() == true)
            {
                // The models are sorted with WebCamComparer unless the OrderItems parameter was
                // false, in which case the input order is kept.
                var itemsSorted = _orderWebcams
                ? models.OrderBy(x => x, new WebCamComparer()).ToList()
                : models.ToList();

                // Changes the passed models in place so that tapping a tile routes to ShowDetails.
                itemsSorted.ForEach(w => w.ShowDetailsCommand = ShowDetails);

                cameraCount = itemsSorted.Count;

                for (int i = 0; i < cameraCount; i += 4)
                {
                    var item = new WebCamCarouselItemModel();

                    if (i < cameraCount) item.Cam1 = itemsSorted[i];
                    if (i + 1 < cameraCount) item.Cam2 = itemsSorted[i + 1];
                    if (i + 2 < cameraCount) item.Cam3 = itemsSorted[i + 2];
                    if (i + 3 < cameraCount) item.Cam4 = itemsSorted[i + 3];

                    carouselList.Add(item);
                }
            }

            // Callers run this on the thread pool, but these setters raise bound property changes,
            // so they are marshalled to the main thread and awaited.
            await Device.InvokeOnMainThreadAsync((() =>
            {
                WebCamsCount = cameraCount;
                // A fresh list makes the reference differ, so the setter always notifies.
                WebCamsCarousel = new List<WebCamCarouselItemModel>(carouselList);
            }));
        }

        /// <summary>
        /// Only acts when the user is not signed in to Civi. It replaces the info text and the
        /// button with a login prompt whose command runs the browser login.
        /// </summary>
        private void EnsureUserIsLoggedIn()
        {
            if (!_userInfoService.IsLoggedToCivi)
            {
                WebcamInfoText = TranslationHelper.GetResource(NotLoggedInWebcams);
                WebCamCommandText = TranslationHelper.GetResource(LoginNow);

                WebCamCommand = new DelegateCommand(async () =>
                {
                    try
                    {
                        await StartLoadingActivityIndicator();
                        _matomoAnalytics.TrackEvent(category: MatomoCategory.Usage, action: MatomoAction.ButtonClicked, name: "Webcams home block");
                        var civiLoginSuccess = await _civiManager.LoginThroughBrowserAsync();
                        // Origins other than the main page reload the passed list with the new
                        // login state; the main page is not reloaded from here.
                        if (_origin != ShowWebCamOrigin.MainPage)
                        {
                            await InitializeWebCamsFromParameter(_userInfoService.IsLoggedToCivi);
                        }
                        // The Divi login is only attempted after a successful Civi login and only
                        // if the user is not signed in to Divi yet.
                        if (civiLoginSuccess && !await _diviManager.IsUserLoggedInAsync())
                        {
                            await _diviManager.LoginThroughBrowserAsync();
                        }
                    }
                    catch (DiViUnavailableException)
                    {
                        // Divi being unavailable is shown to the user as a localized snack bar
                        // message instead of being logged.
                        _eventAggregator.GetEvent<SnackBarMessageEvent>()
                            .Publish(new SnackBarMessageEventParams(
                                _localizationResourceManager.GetValue(DiviErrorMessage)));
                    }
                    catch (Exception e)
                    {
                        _log.Error(e.Message, e);
                    }
                    finally
                    {
                        StopLoadingActivityIndicator();
                    }
                });
            }
        }
        /// <summary>
        /// A null context returns before anything is reset, so all values from the previous
        /// navigation stay.
        /// </summary>
        private void GetParameters(INavigationContext navigationContext)
        {
            if (navigationContext == null)
            {
                return;
            }

            var navigationParameters = navigationContext.Parameters;
            // These two are reset on every call with a context, so a missing parameter cannot
            // leave a stale list or origin behind.
            _inputWebCams = null;
            _origin = ShowWebCamOrigin.MainPage;

            // GetValue<bool> gives a plain bool, so this is only null when Parameters itself is
            // null.
            _dataInitialized = navigationParameters?.GetValue<bool>("DataInitialized");

            _navigateWithoutLoadingLatestData = navigationParameters?.GetValue<bool?>("NavigateWithoutLoadingLatestData");

            // The optional keys are only read when more than one parameter is present. Otherwise
            // clickability, ordering, the indicator and the empty text keep their earlier values.
            if (navigationParameters != null && navigationParameters.Count > 1)
            {
                _inputWebCams = navigationParameters.ContainsKey("WebCamModels") ? navigationParameters.GetValue<IEnumerable<WebCamModel>>("WebCamModels") : null;
                // A missing key counts as clickable; only an explicit false turns it off.
                _isWebCamClickable = !navigationParameters.ContainsKey("WebCamClickable") || navigationParameters.GetValue<bool>("WebCamClickable");
                ShowCarouselTextIndicator = navigationParameters.ContainsKey("WebCamShowCarouselTextIndicator")
                                            && navigationParameters.GetValue<bool>("WebCamShowCarouselTextIndicator");
                _origin = navigationParameters.ContainsKey("WebCamDetailsOrigin")
                            ? navigationParameters.GetValue<ShowWebCamOrigin>("WebCamDetailsOrigin")
                            : ShowWebCamOrigin.MainPage;
                _orderWebcams = !navigationParameters.ContainsKey("OrderItems") || navigationParameters.GetValue<bool>("OrderItems");
                // string.Empty marks "use the default text" for SetEmptyCamsText.
                _noWebcamsText = navigationParameters.ContainsKey("WebCamEmptyText")
                    ? navigationParameters.GetValue<string>("WebCamEmptyText")
                    : string.Empty;
            }
        }
        /// <summary>
        /// Loads favorites from the backend off the UI thread. Because CreateCarouselListAsync
        /// awaits its main-thread assignment, FavoriteCamerasExist already reflects the new list
        /// when it is checked below.
        /// </summary>
        private async Task InitializeWebCamCarouselAsync()
        {
            try
            {
                _performanceManager.StartMetricWithTimePerObjectsResultHandler(PerformanceMetric.RegionFavoritesCarouselLoadingFromBackend_DD);

                await Task.Run(async () =>
                {
                    var webCams = await _webCamManager.GetFavoriteWebCamsAsync();
                    await CreateCarouselListAsync(webCams);
                });

                if (!FavoriteCamerasExist)
                {
                    SetEmptyCamsText();
                }

                _performanceManager.StopMetricWithTimePerObjectsResultHandler(PerformanceMetric.RegionFavoritesCarouselLoadingFromBackend_DD, WebCamsCount);
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
            finally
            {
                // The indicator is stopped even when loading fails, so the page does not stay
                // busy.
                StopLoadingActivityIndicator();
            }
        }

        /// <summary>
        /// Signed-in users get cached favorites; anyone else gets an empty carousel, which clears
        /// what was shown before.
        /// </summary>
        private async Task InitializeWebCamsFromCacheAsync()
        {
            if (_userInfoService.IsLoggedToCivi)
            {
                // If the carousel already has cameras, the cache is not read again, so data loaded
                // earlier stays as it is.
                if (FavoriteCamerasExist == true)
                {
                    return;
                }

                _performanceManager.StartMetricWithTimePerObjectsResultHandler(PerformanceMetric.RegionFavoritesCarouselLoadingFromCache_OD);

                await Task.Run(async () =>
                {
                    var webCams = await _webCamManager.GetFavoriteWebCamsFromCacheAsync();
                    await CreateCarouselListAsync(webCams);
                });

                if (!FavoriteCamerasExist)
                {
                    SetEmptyCamsText();
                }

                _performanceManager.StopMetricWithTimePerObjectsResultHandler(PerformanceMetric.RegionFavoritesCarouselLoadingFromCache_OD, WebCamsCount);
            }
            else
            {
                WebCamsCarousel = new List<WebCamCarouselItemModel>();
            }
        }
        /// <summary>
        /// An empty list is shown when showWebCams is false or no cameras were passed.
        /// </summary>
        private async Task InitializeWebCamsFromParameter(bool showWebCams)
        {
            if (showWebCams && _inputWebCams?.Any() == true)
            {
                await Task.Run(async () =>
                {
                    await CreateCarouselListAsync(_inputWebCams);
                });
            }
            else
            {
                WebCamsCarousel = new List<WebCamCarouselItemModel>();
            }

            // Same as "origin is not FavoriteWebCams, or the user is signed in". For
            // FavoriteWebCams with a signed-out user, the login prompt from EnsureUserIsLoggedIn
            // is kept instead of the empty text.
            if ((_origin == ShowWebCamOrigin.FavoriteWebCams && _userInfoService.IsLoggedToCivi) || _origin != ShowWebCamOrigin.FavoriteWebCams)
            {
                if (!FavoriteCamerasExist)
                {
                    SetEmptyCamsText();
                }
            }
        }
        /// <summary>
        /// Shows the empty-state text and clears the button text and command, so no action is
        /// offered.
        /// </summary>
        private void SetEmptyCamsText()
        {
            // _noWebcamsText is used as a resource key; when it is empty, the default favorites
            // text is used.
            WebcamInfoText = _noWebcamsText == string.Empty? TranslationHelper.GetResource(NotFavoriteWebCams) : TranslationHelper.GetResource(_noWebcamsText);
            WebCamCommandText = null;
            WebCamCommand = null;
        }
        #endregion


        #region Fields

        private readonly ICiviManager _civiManager;
        private readonly IDiviManager _diviManager;
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly IPerformanceManager _performanceManager;

        private readonly IUserInfoService _userInfoService;
        private readonly IWebCamManager _webCamManager;
        /// <summary>
        /// Nullable so that missing parameters can be told apart; OnNavigatedTo treats null as
        /// false.
        /// </summary>
        private bool? _dataInitialized;

        private bool _isWebCamClickable = true;
        private bool _isUserLoggedIntoCivi;
        private IEnumerable<WebCamModel> _inputWebCams;
        private string _noWebcamsText = string.Empty;
        /// <summary>
        /// Three states: null, false and true each choose a different main-page loading path in
        /// OnNavigatedTo.
        /// </summary>
        private bool? _navigateWithoutLoadingLatestData;
        /// <summary>
        /// GetParameters resets this to MainPage on each call that has a context.
        /// </summary>
        private ShowWebCamOrigin _origin;
        private bool _orderWebcams = true;
        private bool _showCarouselTextIndicator;
        private DelegateCommand _webCamCommand;
        private string _webCamCommandText;
        private string _webcamInfoText;
        private List<WebCamCarouselItemModel> _webCamsCarousel;
        private int _webCamsCount;

        #endregion
    }
}
