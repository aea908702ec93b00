/*
 * Reports item counts as Matomo usage events once onboarding is finished. It reads destinations,
 * routes, favorite webcams and sold products from their managers and sends one ItemsLoaded event
 * per count through the analytics decorator. Routes are reported per travel type. Webcams and
 * products are only counted when the user is logged in to the matching service. The single method
 * catches every exception and logs it, so a failure in one source stops the remaining events but
 * never reaches the caller.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
    using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;

    /// <inheritdoc />
    public class MatomoManager : IMatomoManager
    {
        /// <summary>
        /// All dependencies come in through the constructor and are only read afterwards, and
        /// TrackItemCount uses every one of them.
        /// </summary>
        private readonly IDestinationManager _destinationManager;
        private readonly IDiviManager _diviManager;
        private readonly ILoggerProxy _logger;
        private readonly IMatomoAnalyticsDecorator _matomoAnalyticsDecorator;
        private readonly IRouteManager _routeManager;
        private readonly ISettings _settings;
        private readonly IUserInfoService _userInfoService;
        private readonly IWebCamManager _webCamManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="MatomoManager" /> class.
        /// </summary>
        /// <param name="settings">The settings</param>
        /// <param name="destinationManager">The destination manager</param>
        /// <param name="matomoAnalyticsDecorator">The matomo analytics decorator</param>
        /// <param name="routeManager">The route manager</param>
        /// <param name="userInfoService">The user-info service</param>
        /// <param name="webCamManager">The webcam manager</param>
        /// <param name="diviManager">The divi manager</param>
        /// <param name="logger">The logger</param>
        public MatomoManager(
            ISettings settings,
            IDestinationManager destinationManager,
            IMatomoAnalyticsDecorator matomoAnalyticsDecorator,
            IRouteManager routeManager,
            IUserInfoService userInfoService,
            IWebCamManager webCamManager,
            IDiviManager diviManager,
            ILoggerProxy logger)
        {
            this._settings = settings;
            this._destinationManager = destinationManager;
            this._matomoAnalyticsDecorator = matomoAnalyticsDecorator;
            this._routeManager = routeManager;
            this._userInfoService = userInfoService;
            this._webCamManager = webCamManager;
            this._diviManager = diviManager;
            this._logger = logger;
        }

        /// <inheritdoc />
        public async Task TrackItemCount()
        {
            try
            {
                // check if onboarding not done before sending matomo events
                if (!this._settings.Onboarding().OnboardingDone)
                {
                    // Returning here sends no event at all, not even a zero count, until the
                    // onboarding flag in the settings is set.
                    return;
                }

                // track destination count
                var destinations = await this._destinationManager.GetDestinationsAsync();

                // A null result is reported as 0, so a destination event is sent on every call
                // that passes the onboarding check, unless GetDestinationsAsync throws.
                int destinationsCount = destinations?.Count() ?? 0;
                this._matomoAnalyticsDecorator.TrackEvent(
                    MatomoCategory.Usage,
                    MatomoAction.ItemsLoaded,
                    $"The number of destinations: {destinationsCount}");

                // track routes count
                var routes = await this._routeManager.GetRoutesAsync();

                if (routes != null)
                {
                    // One event is sent per travel type: with three routes of one type and two of
                    // another, two events are sent, carrying 3 and 2. An empty route list sends no
                    // route event, unlike the other counts, which report 0.
                    foreach (var group in routes.GroupBy(x => x.TravelType))
                    {
                        // Groups are never empty, so FirstOrDefault always yields a route here,
                        // and its TravelType is the group key.
                        this._matomoAnalyticsDecorator.TrackEvent(
                            MatomoCategory.Usage,
                            MatomoAction.ItemsLoaded,
                            $"The number of routes ({group.FirstOrDefault()?.TravelType}): {group.Count()}");
                    }
                }

                // Webcams and products are checked separately, so a user logged in to both gets
                // both events, and a user logged in to neither gets only the destination and route
                // events.
                if (this._userInfoService.IsLoggedToCivi)
                {
                    // track webcams count
                    var webcams = await this._webCamManager.GetFavoriteWebCamsAsync();

                    int webcamsCount = webcams?.Count() ?? 0;
                    this._matomoAnalyticsDecorator.TrackEvent(
                        MatomoCategory.Usage,
                        MatomoAction.ItemsLoaded,
                        $"The number of favorite webcams: {webcamsCount}");
                }

                if (this._userInfoService.IsLoggedToDivi)
                {
                    // track products count
                    var products = await this._diviManager.GetSoldProductsAsync();

                    int productsCount = products?.Count() ?? 0;
                    this._matomoAnalyticsDecorator.TrackEvent(
                        MatomoCategory.Usage,
                        MatomoAction.ItemsLoaded,
                        $"The number of products: {productsCount}");
                }
            }
            catch (Exception exception)
            {
                // Events already sent before the exception stay sent, and the method completes
                // normally, so callers never see the error.
                this._logger.Error(exception.Message, exception);
            }
        }
    }
}
