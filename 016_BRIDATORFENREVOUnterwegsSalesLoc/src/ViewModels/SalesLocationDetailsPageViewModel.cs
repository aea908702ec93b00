/*
 * Fills a sales location details page and backs its buttons. The base class calls
 * UpdatePageContentAsync with a SalesLocationModel. That method stores the model, turns opening
 * hours, phone and fax into display strings, and builds one map pin. The commands created in the
 * constructor read that stored state when they run, not when they are created. These commands dial
 * the shown phone number, copy text, open the "Map" page for the location, and start a route from
 * the device position. Until the first update, SelectedSalesLocation and the text properties are
 * still null.
 */
using System;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Exceptions;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms.Maps;
using System.Collections.Generic;
using System.Text;
using Prism.Services;

namespace BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.ViewModels
{
    /// <summary>
    /// ViewModel for the Sales Locations Details Page
    /// </summary>
    public class SalesLocationDetailsPageViewModel : BaseDetailsPageViewModel<SalesLocationModel>
    {
        #region Private properties
        /// <summary>
        /// Each of these services is used in only one place: the pin icon, the phone dialer, the
        /// clipboard command, and the two route services in StartNavigation.
        /// </summary>
        private readonly IAppNavigationService _appNavigationService;
        private readonly IClipboard _clipboard;
        private readonly ILocationService _locationService;
        private readonly IMapDrawingService _mapDrawingService;
        private readonly IPhoneDialer _phoneDialer;
        #endregion        
        #region Matomo
        /// <summary> Matomo tracking for this ViewModel </summary>
        public override MatomoAction MatomoTrackingAction => MatomoAction.SaleLocationDetailsOpened;
        #endregion
        #region Commands
        DelegateCommand<string> _copyToClipboardCommand;
        /// <summary>
        /// Command for copying the received parameter to the clipboard
        /// </summary>
        public DelegateCommand<string> CopyToClipboardCommand
        {
            get => _copyToClipboardCommand;
            set
            {
                // The getter returns the backing field, so assigning the same command instance
                // again raises no PropertyChanged.
                if (Equals(CopyToClipboardCommand, value))
                {
                    return;
                }
                _copyToClipboardCommand = value;
                OnPropertyChanged();
            }
        }

        string _faxNumberText;
        /// <summary>
        /// Property for fax number text
        /// </summary>
        public string FaxNumberText
        {
            get => _faxNumberText;
            set
            {
                // The ordinal comparison means only an exact character match suppresses the
                // notification; a change in letter case alone still raises PropertyChanged.
                if (string.Equals(_faxNumberText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _faxNumberText = value;
                OnPropertyChanged();
            }
        }

        string _openingHoursText;
        /// <summary>
        /// Property for opening hours text
        /// </summary>
        public string OpeningHoursText
        {
            get => _openingHoursText;
            set
            {
                if (string.Equals(_openingHoursText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _openingHoursText = value;
                OnPropertyChanged();
            }
        }

        string _phoneNumberText;
        /// <summary>
        /// Property for phone number text
        /// </summary>
        public string PhoneNumberText
        {
            get => _phoneNumberText;
            set
            {
                if (string.Equals(_phoneNumberText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _phoneNumberText = value;
                OnPropertyChanged();
            }
        }

        DelegateCommand _phoneTappedCommand;
        /// <summary>
        /// Command for starting the phone dialer
        /// </summary>
        public DelegateCommand PhoneTappedCommand
        {
            get => _phoneTappedCommand;
            set
            {
                if (Equals(PhoneTappedCommand, value))
                {
                    return;
                }
                _phoneTappedCommand = value;
                OnPropertyChanged();
            }
        }

        SalesLocationModel _selectedSalesLocation;
        /// <summary>
        /// Property for the selected sales location
        /// </summary>
        public SalesLocationModel SelectedSalesLocation
        {
            get => _selectedSalesLocation;
            set
            {
                // The static Equals treats two nulls or the same reference as equal. Otherwise it
                // calls the model's own Equals, so an equal but different model instance does not
                // notify.
                if (Equals(_selectedSalesLocation, value))
                {
                    return;
                }
                _selectedSalesLocation = value;
                OnPropertyChanged();
            }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="log"><see cref="ILoggerProxy"/></param>
        /// <param name="navigationService"><see cref="INavigationServiceProxy"/></param>
        /// <param name="matomoAnalytics"><see cref="IMatomoAnalyticsDecorator"/></param>
        /// <param name="eventAggregator"><see cref="IEventAggregator"/></param>
        /// <param name="themeService"><see cref="IThemeService"/></param>
        /// <param name="regionManager"><see cref="IRegionManager"/></param>
        /// <param name="bootstrapper"><see cref="IBootstrapper"/></param>
        /// <param name="accessibilityService"><see cref="IAccessibilityService"/></param>
        /// <param name="mapDrawingService"><see cref="IMapDrawingService"/></param>
        /// <param name="settings"><see cref="ISettings"/></param>
        /// <param name="locationService"><see cref="ILocationService"/></param>
        /// <param name="appNavigationService"><see cref="IAppNavigationService"/></param>
        /// <param name="clipboard"><see cref="IClipboard"/></param>
        /// <param name="phoneDialer"><see cref="IPhoneDialer"/></param>
        /// <param name="browserProxy"><see cref="IBrowserProxy"/></param>
        /// <param name="pageDialogService"><see cref="IPageDialogService"/></param>
        public SalesLocationDetailsPageViewModel(
            ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            IThemeService themeService,
            IRegionManager regionManager,
            IBootstrapper bootstrapper,
            IAccessibilityService accessibilityService,
            IMapDrawingService mapDrawingService,
            ISettings settings,
            ILocationService locationService,
            IAppNavigationService appNavigationService,
            IClipboard clipboard,
            IPhoneDialer phoneDialer,
            IBrowserProxy browserProxy,
            IPageDialogService pageDialogService)
            : base(
                  log,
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
            _phoneDialer = phoneDialer;
            _clipboard = clipboard;
            _mapDrawingService = mapDrawingService;
            _locationService = locationService;
            _appNavigationService = appNavigationService;

            // PhoneNumberText is read each time the command runs, so it dials whatever the latest
            // update displayed.
            PhoneTappedCommand = new DelegateCommand(
                () => OpenPhoneDialer(PhoneNumberText));

            // Passes the stored clipboard and the command parameter, which is the text to copy, to
            // the inherited ExecuteCopyToClipboard helper.
            CopyToClipboardCommand = new DelegateCommand<string>(async (text) =>
                await ExecuteCopyToClipboard(_clipboard, text));
            // NavigateToMapCommand and NavigationCommand are not declared in this class, so they
            // are inherited. The async lambda runs as async void, so nothing can await it; the
            // try/catch keeps an exception from escaping and logs it instead.
            NavigateToMapCommand = new DelegateCommand(async () =>
            {
                try
                {
                    // The target page receives the current location under the key
                    // "PointOfInterest"; it is null if no update has happened yet.
                    var navigationParameters = new NavigationParameters
                    {
                        { "PointOfInterest", SelectedSalesLocation }
                    };
                    // Uses the constructor parameter directly, because no field in this class
                    // keeps the navigation service.
                    await navigationService.NavigateAsync("Map", navigationParameters);
                }
                catch (Exception ex)
                {
                    log.Error(ex.Message, ex);
                }
            });

            NavigationCommand = new DelegateCommand( async () =>
            {
                try
                {
                    // StartNavigation already catches every exception itself, so this handler only
                    // logs anything thrown outside that method's try block.
                    await StartNavigation(SelectedSalesLocation);
                }
                catch (Exception ex)
                {
                    log.Error(ex.Message, ex);
                }
            });
        }
        #endregion

        #region Implemented Overrides
        /// <summary>
        /// Updates the UI content of the page and tracks it with Matomo
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public override Task UpdatePageContentAsync(SalesLocationModel item)
        {
            // A null item returns at once and leaves the previous location, texts and pins as they
            // were.
            if (item is null) return Task.CompletedTask;

            // Stored first so that the map and route commands act on this item.
            SelectedSalesLocation = item;

            SetOpeningHoursText(item.OpeningHoursText);
            // Phone and fax always get a value here; an empty input becomes "/".
            SetPhoneText(item.Phone);
            SetFaxText(item.Fax);

            // Builds exactly one pin at the location's coordinates. Its icon is an embedded SVG
            // resource rendered to 72 by 72 PNG bytes.
            var newPins = new List<CustomPin>
            {
                new CustomPin
                {
                    Position = new Position(item.Latitude, item.Longitude),
                    Label = item.PosName,
                    Icon = _mapDrawingService.SvgToPngToByteArray(@"BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapPins.point_of_sale_M.svg", 72, 72)
                }
            };

            // Replaces the whole pin list with a new one instead of changing the existing list.
            CustomPins = newPins;
            // All the work above is synchronous, so an already completed task is returned.
            return Task.CompletedTask;
        }
        #endregion
        #region Helper Methods
        private void OpenPhoneDialer(string phoneNumber)
        {
            // Null, empty or whitespace-only numbers return without opening the dialer.
            if (string.IsNullOrWhiteSpace(phoneNumber)) return;
            _phoneDialer.Open(phoneNumber);
        }

        private void SetFaxText(string faxNumber)
        {
            // Null, empty or whitespace-only input is shown as "/".
            FaxNumberText = string.IsNullOrWhiteSpace(faxNumber) ? "/" : faxNumber;
        }

        private void SetOpeningHoursText(string rawOpeningHoursText)
        {
            // Unlike phone and fax, null opening hours are not replaced by "/". OpeningHoursText
            // keeps its earlier value.
            if (rawOpeningHoursText is null) return;

            // Splits on the exact two-character separator comma-space. For example, "Mo-Fr 8-17,
            // Sa 8-12" gives "Mo-Fr 8-17" and "Sa 8-12", while a comma with no space after it does
            // not split.
            var formattedOpeningHours = rawOpeningHoursText.Split(", ");
            if (formattedOpeningHours is null || formattedOpeningHours.Length == 0)
            {
                OpeningHoursText = "/";
                return;
            }

            var stringBuilder = new StringBuilder();
            // Joins the parts with a line break between each pair and none at the end. For
            // example, three parts A, B, C become A, newline, B, newline, C.
            for (var i = 0; i < formattedOpeningHours.Length; i++)
            {
                stringBuilder.Append(formattedOpeningHours[i]);
                if (i != formattedOpeningHours.Length - 1)
                {
                    stringBuilder.AppendLine();
                }
            }
            OpeningHoursText = stringBuilder.ToString();
        }

        private void SetPhoneText(string phoneNumber)
        {
            // Null, empty or whitespace-only input is shown as "/".
            PhoneNumberText = string.IsNullOrWhiteSpace(phoneNumber) ? "/" : phoneNumber;
        }

        /// <summary>
        /// Shows the activity indicator while it fetches the device position, then hands both
        /// coordinate pairs to the app navigation service.
        /// </summary>
        private async Task StartNavigation(SalesLocationModel salesLocationModel)
        {
            try
            {
                await base.StartActivityIndicator();
                // The two false arguments are passed through as they are. If the returned object
                // or its Location is missing, the exception or null coordinates are handled below
                // or passed on.
                var positionDto = await _locationService.GetCurrentLocationAsync(false, false);
                // The null-conditional operators pass null coordinates instead of throwing when
                // the current location or the model is missing.
                await _appNavigationService.StartNavigationAsync(positionDto.Location?.Latitude,
                    positionDto.Location?.Longitude,
                    salesLocationModel?.Latitude,
                    salesLocationModel?.Longitude);
            }
            catch (BadLocationException ex)
            {
                // Only a BadLocationException also shows the user a translated route error message
                // in a snackbar. Every other exception is only logged.
                _log.Error(ex.Message, ex);
                this.HandleSnackBarMessage(TranslationHelper.GetResource(TranslationKeys.BadRouteErrorMessage));
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
            finally
            {
                // The finally block stops the indicator after success and after both catch paths,
                // so it cannot be left spinning. The call is not awaited.
                StopActivityIndicator();
            }
        }
        #endregion
    }
}
