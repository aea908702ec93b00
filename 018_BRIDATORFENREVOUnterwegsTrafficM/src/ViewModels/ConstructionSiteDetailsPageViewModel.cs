/*
 * Drives the details page for one construction site: UpdatePageContentAsync takes a
 * ConstructionSiteModel and turns it into display state, such as the length, location and date
 * texts, the country image, the sign shape and a map pin. It then fetches the site's webcams on a
 * background task and hands them to the webcam region. SelectedConstructionSite is the shared
 * state behind the computed icon and tag properties, the map command and the webcam fetch, so it
 * is set before anything reads it. While the page is visible, a subscription to
 * ShowWebCamPageContentEvent opens webcam details; OnAppearing and OnDisappearing add and remove
 * it as a pair.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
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
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.ViewModels
{
    /// <summary>
    /// Page view model whose content is filled by UpdatePageContentAsync rather than by its
    /// constructor.
    /// </summary>
    [Description("Construction site details page")]
    public class ConstructionSiteDetailsPageViewModel : BaseDetailsPageViewModel<ConstructionSiteModel>
    {
        private const string _roadworkOnRampIcon =
            "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Ramp_Roadwork.svg";

        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly IMapDrawingService _mapDrawingService;
        private readonly IWebCamManager _webCamManager;
        /// <summary>
        /// Kept only so OnDisappearing can remove the exact subscription made in OnAppearing; a
        /// second OnAppearing without OnDisappearing overwrites it and loses the earlier token.
        /// </summary>
        private SubscriptionToken _showWebCamBottomSheetContentEventToken;

        private string _constructionSiteLength;
        private string _dateText;
        private string _locationText;
        private ConstructionSiteModel _selectedConstructionSite;

        public ConstructionSiteDetailsPageViewModel(ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            IThemeService themeService,
            IRegionManager regionManager,
            IAccessibilityService accessibilityService,
            LocalizationResourceManager localizationResourceManager,
            ISettings settings,
            IMapDrawingService mapDrawingService,
            IBrowserProxy browserProxy,
            IBootstrapper bootstrapper,
            IWebCamManager webCamManager,
            IPageDialogService pageDialogService) : base(log,
            navigationService,
            matomoAnalytics,
            eventAggregator,
            themeService,
            regionManager,
            bootstrapper,
            accessibilityService,
            settings,
            browserProxy,
            pageDialogService)
        {
            _localizationResourceManager = localizationResourceManager;
            _mapDrawingService = mapDrawingService;
            _webCamManager = webCamManager;
            // SelectedConstructionSite is read when the command runs, not when it is built, so the
            // map always opens on the site currently shown.
            NavigateToMapCommand = new DelegateCommand(async () =>
            {
                var parameters = new NavigationParameters
                {
                    {"PointOfInterest", SelectedConstructionSite},
                    {"ShowTrafficInformationOnMap", true}
                };

                await navigationService.NavigateAsync("Map", parameters);
            });
        }

        public override MatomoAction MatomoTrackingAction => MatomoAction.ConstructionSiteDetailsOpened;

        public string ConstructionSiteIcon
        {
            get
            {
                // The ?? binds tighter than ?:, so a null site counts as no ramp roadwork and
                // falls through to the null-propagated Icon, which gives null.
                return SelectedConstructionSite?.RoadworkOnRamp ?? false
                        ? _roadworkOnRampIcon
                        : SelectedConstructionSite?.Icon;
            }
        }

        public string ConstructionSiteLength
        {
            get => _constructionSiteLength;
            set
            {
                if (string.Equals(_constructionSiteLength, value, StringComparison.Ordinal))
                {
                    return;
                }

                _constructionSiteLength = value;
                OnPropertyChanged(nameof(ConstructionSiteLength));
            }
        }

        public string DateText
        {
            get => _dateText;
            set
            {
                if (string.Equals(_dateText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _dateText = value;
                OnPropertyChanged(nameof(DateText));
            }
        }

        public bool IsTagContainerVisible
        {
            get
            {
                // Any one of the two flags is enough to show the tag row; a null site hides it.
                return (SelectedConstructionSite?.IsMovingRoadwork ?? false)
                       || (SelectedConstructionSite?.RoadworkOnRamp ?? false);
            }
        }

        public string LocationText
        {
            get => _locationText;
            set
            {
                if (string.Equals(_locationText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _locationText = value;
                OnPropertyChanged(nameof(LocationText));
            }
        }

        public ConstructionSiteModel SelectedConstructionSite
        {
            get => _selectedConstructionSite;
            set
            {
                // Uses the model's Equals, so assigning an equal model raises no notifications at
                // all.
                if (Equals(_selectedConstructionSite, value))
                {
                    return;
                }

                _selectedConstructionSite = value;

                // ConstructionSiteIcon and IsTagContainerVisible have no setters of their own, so
                // their bindings refresh only through these explicit notifications.
                OnPropertyChanged(nameof(ConstructionSiteIcon));
                OnPropertyChanged(nameof(IsTagContainerVisible));
                OnPropertyChanged(nameof(SelectedConstructionSite));
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            _showWebCamBottomSheetContentEventToken = _eventAggregator
                .GetEvent<ShowWebCamPageContentEvent>()
                .Subscribe(arguments =>
                {
                    // Navigation happens on the UI thread. The lambda becomes an async void
                    // Action, so the catch is the only place an exception from navigation is
                    // observed instead of escaping.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            // Null event arguments pass nulls through to the navigation parameters
                            // rather than being rejected here.
                            await ShowWebCamDetailsAsync(arguments?.SelectedModel, arguments?.Models);
                        }
                        catch (Exception ex)
                        {
                            _log.Error(ex.Message, ex);
                        }
                    });
                });
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            _eventAggregator.GetEvent<ShowWebCamPageContentEvent>().Unsubscribe(_showWebCamBottomSheetContentEventToken);
        }

        public override void SetKilometerTexts(double kmFrom, double kmTo)
        {
            base.SetKilometerTexts(kmFrom, kmTo);
            // After the base handling, the same kilometre pair is used to derive the length text.
            SetLengthText(kmFrom, kmTo);
        }

        public override async Task UpdatePageContentAsync(ConstructionSiteModel item)
        {
            // A null item leaves every property as it was from the previous update.
            if (item != null)
            {
                // Set first: the icon properties, the map command and FetchWebCamsAsync all read
                // this property.
                SelectedConstructionSite = item;

                // A missing road leaves the page without a country image.
                CountryImage = item.Road != null ? GetCountryImage(item.Road.CountryCode) : null;

                SetKilometerTexts(item.KmFrom, item.KmTo);
                SetLocationText(item.BeginLocationText, item.EndLocationText);
                SetDateText(item.PhaseStartTime, item.PhaseEndTime);

                var shapeSign = item.Road?.ShapeSign;
                // The match is case-sensitive, so only a missing shape or exactly "square" gives a
                // square sign.
                IsSignSquare = shapeSign == null || shapeSign.Equals("square");

                CustomPins = new List<CustomPin>
                {
                    new CustomPin
                    {
                        Position = item.KmFromPosition,
                        Label = item.RoadworkReason,
                        Icon = _mapDrawingService.SvgToPngToByteArray(item.Icon, 72, 72)
                    }
                };

                // Search for webcams async
                var webCams = await Task.Run(FetchWebCamsAsync);

                InitializeWebcamRegion(webCams, "ConstructionSiteWebCamCarouselView",
                    ShowWebCamOrigin.DetailsPageConstructionSite);
            }
        }

        private void SetDateText(string dateFromString, string dateToString)
        {
            // Reset first so that unparseable dates, or a site whose end has already passed, leave
            // an empty text instead of a stale one.
            DateText = string.Empty;

            var parseDateFrom = DateTime.TryParse(dateFromString, out var dateFrom);
            var parseDateTo = DateTime.TryParse(dateToString, out var dateTo);

            if (parseDateFrom && parseDateTo)
            {
                var timeZone = TimeZoneInfo.FindSystemTimeZoneById("Europe/Vienna");
                // "Now" is the wall-clock time in the Europe/Vienna zone, not the device's zone,
                // and both parsed dates are compared against it.
                var todayLocal = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, timeZone);

                if (todayLocal < dateFrom)
                {
                    // Example: a start 2.6 days away gives (int)2.6 = 2 in the starting text;
                    // anything under one full day uses the "today" text instead.
                    var diff = dateFrom - todayLocal;
                    if (diff.TotalDays >= 1)
                    {
                        DateText = string.Format(
                            _localizationResourceManager.GetValue(TranslationKeys.ConstructionSiteStartingText),
                            (int)diff.TotalDays);
                    }
                    else
                    {
                        DateText = string.Format(
                            _localizationResourceManager.GetValue(TranslationKeys.ConstructionSiteStartingTextToday));
                    }
                }
                else if (todayLocal >= dateFrom && todayLocal <= dateTo)
                {
                    var diff = dateTo - todayLocal;
                    // Months are approximated as 30 days. Example: 45 days 5 hours left gives
                    // months 1 and days 15; 20 days gives days 20; 0 days 7 hours falls to the
                    // hours text with 7.
                    var months = diff.Days / 30;
                    var days = diff.Days % 30;
                    var hours = diff.Hours % 24;

                    if (months > 0)
                    {
                        DateText = string.Format(
                            _localizationResourceManager.GetValue(TranslationKeys.ConstructionSiteEndingText), months,
                            days);
                    }
                    else if (days > 0)
                    {
                        DateText = string.Format(
                            _localizationResourceManager.GetValue(
                                TranslationKeys.ConstructionSiteEndingTextWithoutMonth), days);
                    }
                    else
                    {
                        DateText = string.Format(
                            _localizationResourceManager.GetValue(TranslationKeys.ConstructionSiteEndingTextHours),
                            hours);
                    }
                }
            }
        }

        private void SetDelayText(double length, int topSpeed)
        {
        }

        private void SetLengthText(double kmFrom, double kmTo)
        {
            // Example: kmFrom 12.34 and kmTo 15.0 give 2.66, rounded to 2.7 and shown as "2.7 km"
            // (or "2,7 km" in a comma culture). A zero or negative length shows nothing.
            var length = Math.Round(kmTo - kmFrom, 1);
            ConstructionSiteLength = length > 0
                ? $"{length.ToString("0.0", CultureInfo.CurrentCulture)} km"
                : string.Empty;
        }

        private void SetLocationText(string textFrom, string textTo)
        {
            // A blank start location hides the text even when an end location exists.
            if (string.IsNullOrWhiteSpace(textFrom))
            {
                LocationText = string.Empty;
            }
            else if (textFrom == textTo)
            {
                LocationText = string.Format(
                    _localizationResourceManager.GetValue(TranslationKeys.ConstructionSiteOneLocationText), textFrom);
            }
            else
            {
                LocationText = string.Format(
                    _localizationResourceManager.GetValue(TranslationKeys.ConstructionSiteTwoLocationText), textFrom,
                    textTo);
            }
        }

        /// <summary>
        /// Passes the tapped webcam, the whole list for paging and this page's type so the target
        /// page knows where it was opened from.
        /// </summary>
        private async Task ShowWebCamDetailsAsync(WebCamModel model, IList<WebCamModel> models)
        {
            await NavigationService.NavigateAsync("WebCamDetailsPage", new NavigationParameters
            {
                { "PointOfInterest", model },
                { "PointOfInterestNavigatorList", models },
                { "OriginPageType", GetType() }
            });
        }

        private async Task<IEnumerable<WebCamModel>> FetchWebCamsAsync()
        {
            // Reads SelectedConstructionSite when the task actually runs, so a site switched in
            // the meantime is the one fetched.
            return await _webCamManager.GetWebCamsByIdsAsync(SelectedConstructionSite.WebcamIds, false);
        }
    }
}
