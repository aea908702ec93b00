/*
 * Shows webcams on a map around the user's current location, and opens a webcam's details page
 * when its pin is tapped. If navigation arrives with the DataInitialized parameter set to true,
 * OnNavigatedTo runs InitializeCloseByWebcamsAsync. That method checks the location permission,
 * reads the current location, loads the cached webcams and searches the ones within a fixed
 * radius. It then sets the bound map center, diameter and pins. The loaded list is kept in
 * _webCams so the pin command can hand it to the details page, and errors are logged rather than
 * thrown, with the loading indicators stopped in finally blocks.
 */
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms.Maps;

namespace BRIDATOR.FENREVO.Unterwegs.WebCamModule.ViewModels
{
    /// <summary>
    /// This VM for "close by" page
    /// </summary>
    [Description("Webcams close by page")]
    public class WebCamCloseByPageViewModel : RegionModelBase
    {
        /// <summary>
        /// Radius for FindObjectsInSurroundingArea. Its result decides only the map diameter and
        /// the "no webcams" message, because the pins are built from the full cached list.
        /// </summary>
        private const int WebCamSearchRadiusInMeter = 10000; // 10,0 km

        private readonly IDistanceCalculationService _distanceCalculationService;
        private readonly ILocationService _locationService;
        private readonly IPerformanceManager _performanceManager;

        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly IWebCamManager _webCamManager;

        private readonly IPermissions _permissions;
        private readonly IMapDrawingService _mapDrawingService;

        /// <summary>
        /// Stays null until InitializeCloseByWebcamsAsync reaches its assignment, so a pin tap
        /// before then passes null as the navigator list.
        /// </summary>
        public IEnumerable<WebCamModel> _webCams;

        public WebCamCloseByPageViewModel(
            ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            IWebCamManager webCamManager,
            ISettings settings,
            IDistanceCalculationService distanceCalculationService,
            ILocationService locationService,
            IPerformanceManager performanceManager,
            IPermissions permissions,
            IMapDrawingService mapDrawingService,
            LocalizationResourceManager localizationResourceManager) : base(log, navigationService, matomoAnalytics, eventAggregator, settings)
        {
            _distanceCalculationService = distanceCalculationService;
            _webCamManager = webCamManager;
            _locationService = locationService;
            _performanceManager = performanceManager;
            _localizationResourceManager = localizationResourceManager;
            _permissions = permissions;
            _mapDrawingService = mapDrawingService;

            // Taken from the onboarding settings when the view model is created.
            AccessibilityButtons = _settings.Onboarding().UseAccessibilityButtons;

            IsDataBeingLoaded = false;

            // Only pins whose Model is a WebCamModel navigate. The own-location pin built in
            // InitializeCloseByWebcamsAsync is given no model, so tapping it does nothing. A null
            // pin throws inside the try and is only logged.
            PinClicked = new DelegateCommand<CustomPin>(async (pin) =>
            {
                try
                {
                    if (pin.Model is WebCamModel detailItem)
                    {
                        // The details page gets the tapped webcam, a list copy of _webCams (or
                        // null), and this view model's type as the origin page.
                        await NavigationService.NavigateAsync(
                            PageNames.WebCamDetailsPage,
                            new NavigationParameters
                            {
                                { "PointOfInterest", detailItem },
                                { "PointOfInterestNavigatorList", _webCams?.ToList() },
                                { "OriginPageType", GetType() }
                            });
                    }
                }
                catch (Exception ex)
                {
                    _log.Error(ex.Message, ex);
                }
            });
        }

        private bool accessibilityButtons;

        public bool AccessibilityButtons
        {
            get => accessibilityButtons;
            set => SetProperty(ref accessibilityButtons, value);
        }

        private bool isDataBeingLoaded;

        public bool IsDataBeingLoaded
        {
            get => isDataBeingLoaded;
            set => SetProperty(ref isDataBeingLoaded, value);
        }

        private float mapDiameter;

        public float MapDiameter
        {
            get => mapDiameter;
            set => SetProperty(ref mapDiameter, value);
        }

        private DelegateCommand<CustomPin> pinClicked;

        public DelegateCommand<CustomPin> PinClicked
        {
            get => pinClicked;
            set => SetProperty(ref pinClicked, value);
        }

        private ObservableCollection<CustomPin> pinsSource;

        public ObservableCollection<CustomPin> PinsSource
        {
            get => pinsSource;
            set => SetProperty(ref pinsSource, value);
        }

        private Position? position;

        public Position? Position
        {
            get => position;
            set => SetProperty(ref position, value);
        }

        private bool _isLocationPermissionEnabled;

        public bool IsLocationPermissionEnabled
        {
            get => _isLocationPermissionEnabled;
            set => SetProperty(ref _isLocationPermissionEnabled, value);
        }

        public override async void OnNavigatedTo(INavigationContext navigationContext)
        {
            try
            {
                await StartLoadingActivityIndicator();
                base.OnNavigatedTo(navigationContext);

                // The null-conditional chain makes the result a nullable bool, which is null when
                // the context or its parameters are missing. For example, true starts the load;
                // false sets IsDataBeingLoaded to true and loads nothing; null leaves both off.
                var dataInitialized = navigationContext?.Parameters?.GetValue<bool>("DataInitialized");
                IsDataBeingLoaded = dataInitialized == false;

                if (dataInitialized == true)
                {
                    await InitializeCloseByWebcamsAsync();
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
            finally
            {
                // Runs on every path, including when loading is skipped or initialization fails.
                StopLoadingActivityIndicator();
            }
        }

        private async Task InitializeCloseByWebcamsAsync()
        {
            try
            {
                // The status is only recorded here and the location is fetched anyway. The flag
                // later decides whether a separate own-location pin is drawn.
                var status = await _permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                IsLocationPermissionEnabled = status == PermissionStatus.Granted;

                var location = await _locationService.GetCurrentLocationAsync();

                // Without a usable location, the user gets a message with an action that edits the
                // location. The method then returns before any webcams are loaded, and its finally
                // block still stops the indicator.
                if (location == null || !location.IsValid)
                {
                    HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.NoLocationDefinedLabel),
                                _localizationResourceManager.GetValue(TranslationKeys.EditLocation),
                                () => EditLocationCommand?.Execute(null));
                    return;
                }

                // The outer location and its inner Location are validated separately. Position is
                // set only when the inner one is valid, and the later Position.Value reads rely on
                // it.
                if (location.Location.IsValid)
                {
                    // Set the map center position
                    Position = new Position(location.Location.Latitude, location.Location.Longitude);
                }

                // WebCamsCloseByFindObjectsInSurroundingArea_OD spans the cache load, the filtering
                // and the pin building. It stops only after PinsSource is assigned.
                _performanceManager.Start(PerformanceMetric.WebCamsCloseByFindObjectsInSurroundingArea_OD);

                // This full cached list feeds the radius search and also, unfiltered, the pins and
                // the navigator list.
                var webcams = await _webCamManager.GetAllWebCamsFromCacheAsync(null, true);

                // DistanceCalculationWebCameras_OD is nested inside it and times only the radius
                // search.
                _performanceManager.Start(PerformanceMetric.DistanceCalculationWebCameras_OD);

                var webcamsInRange =
                    _distanceCalculationService
                    .FindObjectsInSurroundingArea(
                        new LocationCoordinates
                        {
                            Latitude = location.Location.Latitude,
                            Longitude = location.Location.Longitude,
                        },
                        webcams,
                        WebCamSearchRadiusInMeter);

                _performanceManager.Stop(PerformanceMetric.DistanceCalculationWebCameras_OD);

                // The diameter comes from the map center and the first webcam the search returned,
                // with 10 used when the service returns null. For example, if nothing is in range,
                // FirstOrDefault passes null; if the service then returns null, MapDiameter
                // becomes 10.
                MapDiameter = (float)(_distanceCalculationService.CalculateMapDiameterKm(
                                        new LocationCoordinates()
                                        {
                                            Latitude = Position.Value.Latitude,
                                            Longitude = Position.Value.Longitude
                                        },
                                        webcamsInRange?.FirstOrDefault()) ?? 10);  // 10 Km

                // The details page receives this full cached list as bridator navigator list, matching
                // the pins shown on the map.
                _webCams = webcams;

                // The pins are collected in a plain list first and wrapped once, so the bound
                // PinsSource is replaced a single time.
                var pinsSource = new List<CustomPin>();

                // The own position gets an orange pin only when permission is not granted and the
                // location comes from settings. This pin goes first in the list and carries no
                // Model.
                if (!IsLocationPermissionEnabled && location.Location.IsFromSettings)
                {
                    var customPin = new CustomPin()
                    {
                        Type = PinType.Place,
                        Label = "Location",
                        Position = new Position(Position.Value.Latitude, Position.Value.Longitude),
                        Icon = _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.PinOrange.svg", 100, 100),
                    };
                    pinsSource.Add(customPin);
                }
                // Every cached webcam gets a pin, not only the ones in webcamsInRange.
                pinsSource.AddRange(WebcamsToPins(webcams));

                PinsSource = new ObservableCollection<CustomPin>(pinsSource);
                _performanceManager.Stop(PerformanceMetric.WebCamsCloseByFindObjectsInSurroundingArea_OD);

                // This message depends on the radius search alone. It shows when the search
                // returned null or nothing, while the map can still show pins for webcams farther
                // away.
                if (webcamsInRange?.Any() != true)
                {
                    HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.NoWebcamsAvailable));
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
            finally
            {
                // This is a different call from StopLoadingActivityIndicator in OnNavigatedTo;
                // both run when initialization starts from there.
                StopActivityIndicator();
            }
        }

        /// <summary>
        /// Turns each webcam into a pin at its coordinates and stores the webcam in Model so
        /// PinClicked can recognize it. Null or empty input gives an empty list.
        /// </summary>
        private List<CustomPin> WebcamsToPins(IEnumerable<WebCamModel> webcams)
        {
            var webcamsPinsSource = new List<CustomPin>();
            if (webcams?.Any() != true) return webcamsPinsSource;
            foreach (var item in webcams)
            {
                var customPin = new CustomPin()
                {
                    Position = new Position(item.Latitude, item.Longitude),
                    Label = "Webcamera",
                    Model = item
                };
                webcamsPinsSource.Add(customPin);
            }
            return webcamsPinsSource;
        }
    }
}
