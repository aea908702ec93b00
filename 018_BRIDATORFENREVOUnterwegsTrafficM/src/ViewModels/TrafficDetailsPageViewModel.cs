/*
 * Drives the details page for one traffic message. UpdatePageContentAsync is the entry point: it
 * stores the message and derives the map pin, sign shape, country image, kilometer texts, the
 * reformatted update time and the webcam region from it, or navigates back with a snackbar when
 * the message is null. OnAppearing and OnDisappearing form a pair: the first subscribes to
 * ShowWebCamPageContentEvent and keeps the token, and the second unsubscribes with that token.
 * While subscribed, each event opens WebCamDetailsPage on the main thread. NavigateToMapCommand
 * opens the map with the current message as its point of interest.
 */
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.ViewModels
{
    [Description("Traffic details page")]
    public class TrafficDetailsPageViewModel : BaseDetailsPageViewModel<TrafficModel>
    {
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly IMapDrawingService _mapDrawingService;
        private readonly IWebCamManager _webCamManager;
        /// <summary>
        /// Holds the subscription from the latest OnAppearing, so that OnDisappearing can remove
        /// exactly that handler.
        /// </summary>
        private SubscriptionToken _showWebCamBottomSheetContentEventToken;
        public override MatomoAction MatomoTrackingAction => MatomoAction.TrafficMessageDetailsOpened;
        private string formattedDateTime;
        public string FormattedDateTime
        {
            get => formattedDateTime;
            set
            {
                // Ordinal comparison means setting the same text again raises no PropertyChanged.
                if (string.Equals(formattedDateTime, value, StringComparison.Ordinal)) return;
                formattedDateTime = value;
                OnPropertyChanged();
            }
        }
        private TrafficModel selectedTrafficMessage;
        public TrafficModel SelectedTrafficMessage
        {
            get => selectedTrafficMessage;
            set
            {
                // Static Equals copes with null on either side and otherwise uses TrafficModel's
                // own equality.
                if (Equals(selectedTrafficMessage, value)) return;
                selectedTrafficMessage = value;
                OnPropertyChanged();
            }
        }

        public TrafficDetailsPageViewModel(ILoggerProxy log, INavigationServiceProxy navigationService, IMatomoAnalyticsDecorator matomoAnalytics, IEventAggregator eventAggregator, IThemeService themeService, IRegionManager regionManager, IAccessibilityService accessibilityService, ISettings settings, IBrowserProxy browserProxy, IPageDialogService pageDialogService, IMapDrawingService mapDrawingService, LocalizationResourceManager localizationResourceManager, IWebCamManager webCamManager, IBootstrapper bootstrapper) : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, regionManager, bootstrapper, accessibilityService, settings, browserProxy, pageDialogService)
        {
            _mapDrawingService = mapDrawingService;
            _webCamManager = webCamManager;
            _localizationResourceManager = localizationResourceManager;
            // The lambda reads SelectedTrafficMessage when the command runs, not when it is built,
            // so the map always gets the message shown at that moment.
            NavigateToMapCommand = new DelegateCommand(async () =>
            {
                var parameters = new NavigationParameters
                {
                    { "PointOfInterest", SelectedTrafficMessage },
                    { "ShowTrafficInformationOnMap", true },
                };

                await navigationService.NavigateAsync("Map", parameters);
            });
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            _showWebCamBottomSheetContentEventToken = _eventAggregator.GetEvent<ShowWebCamPageContentEvent>().Subscribe(arguments =>
            {
                // The async lambda runs as async void, so this try/catch is the only place its
                // failures are handled; they are logged and not rethrown.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // A null event argument passes null for both the model and the list into
                        // the navigation parameters.
                        await ShowWebCamDetailsAsync(arguments?.SelectedModel, arguments?.Models);
                    }
                    catch (Exception exc)
                    {
                        _log.Error(exc.Message, exc);
                    }
                });
            });
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            _eventAggregator.GetEvent<ShowWebCamPageContentEvent>().Unsubscribe(_showWebCamBottomSheetContentEventToken);
        }

        public override async Task UpdatePageContentAsync(TrafficModel item)
        {
            SelectedTrafficMessage = item;

            // A null item first navigates back, then publishes the localized error snackbar, and
            // skips all other page setup.
            if (SelectedTrafficMessage == null)
            {
                _log.Error("Selected Traffic Message was null in TrafficDetails");
                await NavigationService.GoBackAsync();
                _eventAggregator.GetEvent<SnackBarMessageEvent>().Publish(new SnackBarMessageEventParams(_localizationResourceManager.GetValue(TranslationKeys.ErrorLoadingDetailsPage)));
                return;
            }

            // The sign is square only when ShapeSign equals "square" exactly and case-sensitively,
            // or when Road or ShapeSign is null. For example, "Square" or "round" gives false.
            IsSignSquare = SelectedTrafficMessage.Road?.ShapeSign?.Equals("square") ?? true;
            CustomPins = new List<CustomPin>
            {
                new CustomPin()
                {
                    // The page shows a single pin at the start-kilometer position, with the
                    // message icon rendered from SVG at 72 by 72.
                    Position = SelectedTrafficMessage.KmFromPosition,
                    Label = SelectedTrafficMessage.ImpactPrimaryTxt,
                    Icon = _mapDrawingService.SvgToPngToByteArray(SelectedTrafficMessage.Icon, 72, 72),
                }
            };

            // As for the sign shape above, a message without a road is allowed; it then gets no country
            // image.
            if (SelectedTrafficMessage.Road != null) CountryImage = GetCountryImage(SelectedTrafficMessage.Road.CountryCode);
            SetKilometerTexts(SelectedTrafficMessage.KmFrom, SelectedTrafficMessage.KmTo);
            // The update time must match the first pattern exactly. The result reorders it to day,
            // month, year. A mismatch leaves the raw string on screen and logs an error.
            FormattedDateTime = ReformatDateTimeString(SelectedTrafficMessage.UpdateTime, "yyyy-MM-dd HH:mm:ss", "dd.MM.yyyy HH:mm:ss");
            // Task.Run keeps the webcam lookup off the calling thread. The await then resumes here
            // before the region is initialized.
            var webCamModels = await Task.Run(async () => await _webCamManager.GetWebCamsByIdsAsync(SelectedTrafficMessage.WebcamIds, false));
            InitializeWebcamRegion(webCamModels, "TrafficWebCamCarouselView", ShowWebCamOrigin.DetailsPageTraffic);
        }

        private string ReformatDateTimeString(string timeString, string oldPattern, string newPattern)
        {
            // Parsing uses the invariant culture and DateTimeStyles.None. A null or empty input
            // simply fails and is returned unchanged.
            if (DateTime.TryParseExact(timeString, oldPattern, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt))
            {
                return dt.ToString(newPattern);
            }
            _log.Error("Error trying to reformat DateTime string. Input:" + timeString + " | OldPattern:" + oldPattern + " | NewPattern:" + newPattern);

            return timeString;
        }

        private async Task ShowWebCamDetailsAsync(WebCamModel model, IList<WebCamModel> models)
        {
            // OriginPageType is the runtime type of this view model, which tells the webcam page
            // where it was opened from.
            var navigationParams = new NavigationParameters
            {
                { "PointOfInterest", model },
                { "PointOfInterestNavigatorList", models },
                { "OriginPageType", GetType() }
            };

            await NavigationService.NavigateAsync("WebCamDetailsPage", navigationParams);
        }
    }
}
