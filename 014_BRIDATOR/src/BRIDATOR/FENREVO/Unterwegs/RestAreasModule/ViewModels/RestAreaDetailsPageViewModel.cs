/*
 * Loads one ParkingInfoModel into the rest area details page and lets the user route to it or open
 * it on the map. UpdatePageContentAsync is the entry point: it fills blank service texts, picks
 * the type icon and title, photo, km text, truck status, road sign and a single map pin, in that
 * order. SelectedRestArea is the state the two commands share: both read it when they run, so they
 * act on whatever item was loaded last. Routing first gets the device location and prefers
 * addresses over coordinates, showing an activity indicator while it works.
 */
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Exceptions;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms.Maps;

namespace BRIDATOR.FENREVO.Unterwegs.RestAreasModule.ViewModels
{
    /// <summary>
    /// View model for the rest area details page. Each call to UpdatePageContentAsync fills bridator
    /// bindable properties from one ParkingInfoModel and places a single map pin.
    /// </summary>
    public class RestAreaDetailsPageViewModel : BaseDetailsPageViewModel<ParkingInfoModel>
    {
        #region constants

        /// <summary>
        /// Icon files for the three RestStationType cases, resolved through ImageHelper.GetResource
        /// in SetRestStationIconAndText.
        /// </summary>
        private const string RestStationPpIcon = "RestAreaPp.svg";
        private const string RestStationRpIcon = "RestAreaRp.svg";
        private const string RestStationRsIcon = "RestAreaRs.svg";
        /// <summary>
        /// Truck parking icons: the check mark is used for Free and the minus for Occupied.
        /// </summary>
        private const string TruckAvailableIcon = "CheckFull.svg";
        private const string TruckUnavailableIcon = "MinusFull.svg";

        #endregion constants

        #region private members

        /// <summary>
        /// Services used by this class itself; the other constructor arguments are only passed on
        /// to the base class.
        /// </summary>
        private readonly IAppNavigationService _appNavigationService;
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly ILocationService _locationService;
        private readonly IMapDrawingService _mapDrawingService;
        private string _imageSource;
        private bool _isTruckAvailableIconVisible;
        private string _restAreaIconSource;
        private string _restAreaName;
        private ParkingInfoModel _selectedRestArea;
        private string _stationKm;
        private string _truckAvailableIconSource;
        private Position _restAreaPosition;

        #endregion private members

        #region public and protected Properties

        /// <summary>
        /// Identifies this page to analytics as RestAreaDetailsOpened.
        /// </summary>
        public override MatomoAction MatomoTrackingAction => MatomoAction.RestAreaDetailsOpened;

        /// <summary>
        /// Every setter below returns early when the value is unchanged, so loading the same data
        /// twice raises no PropertyChanged events.
        /// </summary>
        public string ImageSource
        {
            get => _imageSource;
            set
            {
                // Ordinal comparison is case-sensitive, so "a.svg" and "A.svg" count as different
                // values; two nulls count as equal.
                if (string.Equals(_imageSource, value, StringComparison.Ordinal))
                {
                    return;
                }
                _imageSource = value;
                OnPropertyChanged();
            }
        }

        public bool IsTruckAvailableIconVisible
        {
            get => _isTruckAvailableIconVisible;
            set
            {
                if (_isTruckAvailableIconVisible == value)
                {
                    return;
                }
                _isTruckAvailableIconVisible = value;
                OnPropertyChanged();
            }
        }

        public string RestAreaIconSource
        {
            get => _restAreaIconSource;
            set
            {
                if (string.Equals(_restAreaIconSource, value, StringComparison.Ordinal))
                {
                    return;
                }
                _restAreaIconSource = value;
                OnPropertyChanged();
            }
        }

        public string RestAreaName
        {
            get => _restAreaName;
            set
            {
                if (string.Equals(_restAreaName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _restAreaName = value;
                OnPropertyChanged();
            }
        }

        public ParkingInfoModel SelectedRestArea
        {
            get => _selectedRestArea;
            set
            {
                // ReplaceEmptyTexts returns the same instance it was given, so setting the current
                // object again counts as equal and raises no event, even though its texts may have
                // been changed.
                if (Equals(_selectedRestArea, value))
                {
                    return;
                }
                _selectedRestArea = value;
                OnPropertyChanged();
            }
        }

        public string StationKm
        {
            get => _stationKm;
            set
            {
                if (string.Equals(_stationKm, value, StringComparison.Ordinal))
                {
                    return;
                }
                _stationKm = value;
                OnPropertyChanged();
            }
        }

        public string TruckAvailableIconSource
        {
            get => _truckAvailableIconSource;
            set
            {
                if (string.Equals(_truckAvailableIconSource, value, StringComparison.Ordinal))
                {
                    return;
                }
                _truckAvailableIconSource = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Private, but it still raises PropertyChanged; its value is only read to place the map
        /// pin.
        /// </summary>
        private Position RestAreaPosition
        {
            get => _restAreaPosition;
            set
            {
                if (_restAreaPosition == value)
                {
                    return;
                }
                _restAreaPosition = value;
                OnPropertyChanged();
            }
        }

        #endregion public and protected Properties

        #region Constructor

        public RestAreaDetailsPageViewModel(ILoggerProxy log, INavigationServiceProxy navigationService, IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator, IThemeService themeService, IRegionManager regionManager, IBootstrapper bootstrapper,
            IAccessibilityService accessibilityService, ISettings settings, LocalizationResourceManager localizationResourceManager, IBrowserProxy browserProxy,
            IMapDrawingService mapDrawingService, IAppNavigationService appNavigationService, ILocationService locationService, IPageDialogService pageDialogService) : base(log, navigationService, matomoAnalytics, eventAggregator,
            themeService,
            regionManager, bootstrapper, accessibilityService, settings, browserProxy, pageDialogService)
        {
            _localizationResourceManager = localizationResourceManager;
            _mapDrawingService = mapDrawingService;
            _locationService = locationService;
            _appNavigationService = appNavigationService;

            // The command runs StartNavigation with the rest area selected when it executes, not
            // when it was constructed. StartNavigation catches bridator own exceptions.
            NavigationCommand = new DelegateCommand(async () => await StartNavigation(SelectedRestArea));

            // The map page receives the current SelectedRestArea under the key "PointOfInterest".
            // The call goes through the constructor's navigationService argument directly.
            NavigateToMapCommand = new DelegateCommand(async () =>
            {
                var navigationParams = new Prism.Navigation.NavigationParameters { { "PointOfInterest", SelectedRestArea } };
                await navigationService.NavigateAsync("Map", navigationParams);
            });
        }

        #endregion Constructor

        #region BaseDetailsViewModel Overrides

        /// <summary>
        /// Steps run in order and each only sets properties. Any value that a step skips keeps what
        /// the previous item left.
        /// </summary>
        public override async Task UpdatePageContentAsync(ParkingInfoModel item)
        {
            try
            {
                // A null item leaves the page exactly as it was, with no log entry or message.
                if (item == null)
                {
                    return;
                }

                SelectedRestArea = ReplaceEmptyTexts(item);
                if (SelectedRestArea is null)
                {
                    _log.Error("Selected Rest Area was null in RestAreaDetails", null);
                    await NavigationService.GoBackAsync();
                    _eventAggregator.GetEvent<SnackBarMessageEvent>().Publish(new SnackBarMessageEventParams(_localizationResourceManager.GetValue(TranslationKeys.ErrorLoadingDetailsPage), null, null, true));
                    return;
                }

                // If Type does not parse, the icon and title from an earlier item remain.
                SetRestStationIconAndText(item);

                // The first non-null URL wins: gasoline, then food, then fast food, then the
                // parking image. An empty string is not null, so it would still be chosen over
                // later entries.
                ImageSource = item.GasolineUrlImg ?? item.FoodUrlImg ?? item.FastfoodUrlImg ?? item.ParkingImage;
                // N2 formats with the current culture: a Km of 12.5 gives "km 12.50" where the
                // decimal separator is a dot, or "km 12,50" in German.
                StationKm = $"km {item?.Km:N2}";
                SetTruckInfoDetails(item);

                CountryImage = GetCountryImage(item.Road?.CountryCode);
                var roadShapeSig = item.Road?.ShapeSign;
                // The comparison is exact and case-sensitive: "square" gives true, and "Square" or
                // "round" give false. A missing Road or ShapeSign also gives true.
                IsSignSquare = roadShapeSig?.Equals("square") ?? true;
                SetKilometerTexts(item.Km, item.Km);

                RestAreaPosition = new Position(item.Latitude, item.Longitude);

                // A new list replaces the old one rather than changing it, so bindings see a new
                // instance. The embedded SVG is converted to a 72 by 72 PNG on every update.
                CustomPins = new List<CustomPin>
                {
                    new CustomPin
                    {
                        Position = RestAreaPosition,
                        Label = item.Name,
                        Icon = _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapPins.take_a_break_M.svg", 72, 72)
                    }
                };
            }
            catch (Exception ex)
            {
                // The exception is not rethrown. Properties set before the failure stay set, so
                // the page can show a mix of the old item and the new one.
                _log.Error($"Failed to update Details Page", ex);
            }
        }

        #endregion BaseDetailsViewModel Overrides

        #region Private methods

        /// <summary>
        /// Changes the caller's object in place: ten name and hours fields for gasoline, fast food,
        /// food, hotel and shop. Null, empty or whitespace-only values become the localized Unknown
        /// text; other values stay untouched.
        /// </summary>
        private ParkingInfoModel ReplaceEmptyTexts(ParkingInfoModel item)
        {
            // Looked up once per call and shared by all ten fields.
            var nullString = _localizationResourceManager.GetValue(TranslationKeys.Unknown);

            item.GasolineName = string.IsNullOrWhiteSpace(item.GasolineName) ? nullString : item.GasolineName;
            item.GasolineHours = string.IsNullOrWhiteSpace(item.GasolineHours) ? nullString : item.GasolineHours;
            item.FastfoodName = string.IsNullOrWhiteSpace(item.FastfoodName) ? nullString : item.FastfoodName;
            item.FastfoodHours = string.IsNullOrWhiteSpace(item.FastfoodHours) ? nullString : item.FastfoodHours;
            item.FoodName = string.IsNullOrWhiteSpace(item.FoodName) ? nullString : item.FoodName;
            item.FoodHours = string.IsNullOrWhiteSpace(item.FoodHours) ? nullString : item.FoodHours;
            item.HotelName = string.IsNullOrWhiteSpace(item.HotelName) ? nullString : item.HotelName;
            item.HotelHours = string.IsNullOrWhiteSpace(item.HotelHours) ? nullString : item.HotelHours;
            item.ShopName = string.IsNullOrWhiteSpace(item.ShopName) ? nullString : item.ShopName;
            item.ShopHours = string.IsNullOrWhiteSpace(item.ShopHours) ? nullString : item.ShopHours;

            return item;
        }

        private void SetRestStationIconAndText(ParkingInfoModel restArea)
        {
            // ignoreCase lets "rs", "RS" and "Rs" all match Rs. A null Type fails the parse. A
            // numeric string such as "7" also parses, but if it matches no case below, nothing is
            // set.
            if (!Enum.TryParse(restArea?.Type, true, out RestStationType type))
            {
                return;
            }

            switch (type)
            {
                case RestStationType.Rs:
                    RestAreaIconSource = ImageHelper.GetResource(RestStationRsIcon);
                    // The title is the localized type label, a space, then Name. A null Name
                    // leaves only the label and a trailing space.
                    RestAreaName = $"{_localizationResourceManager.GetValue(TranslationKeys.RestAreaRestingStation)} {restArea?.Name}";
                    break;

                case RestStationType.Rp:
                    RestAreaIconSource = ImageHelper.GetResource(RestStationRpIcon);
                    RestAreaName = $"{_localizationResourceManager.GetValue(TranslationKeys.RestAreaRestingPlace)} {restArea?.Name}";
                    break;

                case RestStationType.Pp:
                    RestAreaIconSource = ImageHelper.GetResource(RestStationPpIcon);
                    RestAreaName = $"{_localizationResourceManager.GetValue(TranslationKeys.RestAreaParkingPlace)} {restArea?.Name}";
                    break;
            }
        }

        /// <summary>
        /// Unlike SetRestStationIconAndText, restArea is dereferenced without a null check;
        /// UpdatePageContentAsync only calls this after checking its item for null.
        /// </summary>
        private void SetTruckInfoDetails(ParkingInfoModel restArea)
        {
            // A missing or unparsable status hides the truck icon. A parsed status other than
            // Available or Unavailable changes neither the icon nor bridator visibility.
            if (!Enum.TryParse(restArea.TruckParkingInfo?.Status, true, out TruckParkingStatus status))
            {
                IsTruckAvailableIconVisible = false;
                return;
            }

            switch (status)
            {
                // Free and Occupied both make the icon visible and differ only in which icon is
                // shown.
                case TruckParkingStatus.Free:
                    TruckAvailableIconSource = ImageHelper.GetResource(TruckAvailableIcon);
                    IsTruckAvailableIconVisible = true;
                    break;

                case TruckParkingStatus.Occupied:
                    TruckAvailableIconSource = ImageHelper.GetResource(TruckUnavailableIcon);
                    IsTruckAvailableIconVisible = true;
                    break;
            }
        }

        /// <summary>
        /// The argument is the SelectedRestArea read when the command runs, and it may be null. The
        /// method catches every exception, so the async command delegate never faults.
        /// </summary>
        private async Task StartNavigation(ParkingInfoModel parkingInfoModel)
        {
            try
            {
                // The finally block stops the indicator on every path, including the early return
                // after address routing and both catch blocks.
                await StartActivityIndicator();

                var currentLocation = (await _locationService.GetCurrentLocationAsync()).Location;

                // Routing by address happens only when both the device location and the rest area
                // have a non-blank Address. Otherwise the code falls back to coordinates.
                if (!string.IsNullOrWhiteSpace(currentLocation?.Address) && !string.IsNullOrWhiteSpace(parkingInfoModel?.Address))
                {
                    await _appNavigationService.StartNavigationAsync(currentLocation.Address, parkingInfoModel.Address);
                    return;
                }

                // Null coordinates are passed through as they are; the navigation service decides
                // how to handle a missing start or end.
                await _appNavigationService.StartNavigationAsync(currentLocation?.Latitude, currentLocation?.Longitude, parkingInfoModel?.Latitude, parkingInfoModel?.Longitude);
            }
            catch (BadLocationException ex)
            {
                // Only BadLocationException shows the user a message, the bad-route snack bar. Any
                // other failure is logged and nothing is shown.
                _log.Error(ex.Message, ex);
                HandleSnackBarMessage(TranslationHelper.GetResource(TranslationKeys.BadRouteErrorMessage));
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
            finally
            {
                StopActivityIndicator();
            }
        }

        #endregion Private methods
    }
}
