/*
 * Backs a map page that shows traffic messages and construction sites around the user's location.
 * OnNavigatedTo reads the navigation parameters, updates the progress and snackbar texts, and
 * refreshes the content when the application state manager reports RefreshRequired for
 * "TrafficCloseBy" or a refresh is forced. A refresh runs on a background task in a fixed order:
 * it checks location permission, resolves the current location, shows cached pins, then loads from
 * the backend, stores the results back into the cache and fires the refreshed trigger. The flags
 * _isDataInitialized, _locationInitialized and _isValidLocation are shared between the refresh and
 * UpdateInformationTexts and decide what the user sees. PinClicked opens a details page for the
 * tapped pin's model, together with the last loaded list of that kind.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.LocationService;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using Prism.Navigation;
using Prism.Commands;
using Prism.Events;
using Prism.Regions.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;
using Xamarin.CommunityToolkit.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using Xamarin.Forms.Internals;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.ViewModels
{
	[Description("Traffic close by page")]
	internal class TrafficCloseByViewViewModel : RegionModelBase
	{
		/// <summary>
		/// Passed as the search radius to both surrounding-area lookups in LoadMessagesAsync; the
		/// results only feed the map diameter, not the pin list.
		/// </summary>
		private const int TrafficMessagesSearchRadiusInMeter = 10_000;
		/// <summary>
		/// The same key is used for storing in LoadMessagesAsync and reading in
		/// LoadMessagesFromCacheAsync, so changing one without the other makes the cache load find
		/// nothing.
		/// </summary>
		private const string ConstructionSitesMassagesCacheKey = "ConstructionSitesMassagesCacheKey";
		private const string TrafficMassagesCacheKey = "TrafficMassagesCacheKey";

		private readonly IApplicationStateManager _applicationStateManager;
		private readonly IConstructionSitesManager _constructionSitesManager;
		private readonly IDistanceCalculationService _distanceCalculationService;
		private readonly ILocationService _locationService;
		private readonly LocalizationResourceManager _localizationResourceManager;
		private readonly IPerformanceManager _performanceManager;
		private readonly ITrafficManager _trafficManager;
		private readonly IPermissions _permissions;
		private readonly IMapDrawingService _mapDrawingService;

		/// <summary>
		/// Comes from the "DataInitialized" navigation parameter; while false a refresh loads
		/// nothing and the progress bar stays on.
		/// </summary>
		private bool _isDataInitialized;
		/// <summary>
		/// Set from the location result in each refresh run; read by UpdateInformationTexts only
		/// once _locationInitialized is true.
		/// </summary>
		private bool _isValidLocation;
		private bool _locationInitialized;
		/// <summary>
		/// Replaced on every refresh; the previous source is cancelled first.
		/// </summary>
		private CancellationTokenSource? _trafficCloseByPageRefreshTokenSource;

		private IEnumerable<ConstructionSiteModel>? _constructionSiteItems;
		private IEnumerable<TrafficModel>? _trafficMessageItems;

		private bool _accessibilityButtons;
		private string? _telraraTileUrlTemplate;
		private bool _displayProgressBar = false;
		private bool _isLocationPermissionEnabled;
		private float _mapDiameter;
		private DelegateCommand<CustomPin>? _pinClicked;
		private ObservableCollection<CustomPin>? _pinsSource;
		private Position? _position;

		public TrafficCloseByViewViewModel(
			ILoggerProxy log,
			IMatomoAnalyticsDecorator matomoAnalytics,
			INavigationServiceProxy navigationService,
			IEventAggregator eventAggregator,
			ISettings settings,
			ILocationService locationService,
			IDistanceCalculationService distanceCalculationService,
			ITrafficManager trafficManager,
			IConstructionSitesManager constructionSitesManager,
			IApplicationStateManager applicationStateManager,
			IPerformanceManager performanceManager,
			IPermissions permissions,
			IMapDrawingService mapDrawingService,
			LocalizationResourceManager localizationResourceManager
			) :
			base(log, navigationService, matomoAnalytics, eventAggregator, settings)
		{
			_locationService = locationService;
			_distanceCalculationService = distanceCalculationService;
			_trafficManager = trafficManager;
			_constructionSitesManager = constructionSitesManager;
			_performanceManager = performanceManager;
			_applicationStateManager = applicationStateManager;
			_localizationResourceManager = localizationResourceManager;
			_permissions = permissions;
			_mapDrawingService = mapDrawingService;

			// Both settings are read once at construction.
			AccessibilityButtons = _settings.Onboarding().UseAccessibilityButtons;
			TelraraTileUrlTemplate = _settings.Global().TelraraTileUrlTemplate;

			this.IsDataBeingLoaded = false;

			// The command passes the pin's Model to OpenDetailsPageAsync. The lambda is async, so
			// its errors are caught and logged here instead of reaching the command's caller.
			this.PinClicked = new DelegateCommand<CustomPin>(async (pin) =>
			{
				try
				{
					await this.OpenDetailsPageAsync(pin.Model);
				}
				catch (Exception e)
				{
					_log.Error(e.Message, e);
				}
			});
		}

		/// <summary>
		/// Holds the list handed to the construction site details page. Equals is object.Equals,
		/// which compares references for collections that do not override it, so a new list with
		/// the same contents still raises the notification.
		/// </summary>
		public IEnumerable<ConstructionSiteModel>? _constructionSites
		{
			get => _constructionSiteItems;
			set
			{
				if (Equals(this._constructionSites, value)) { return; }

				_constructionSiteItems = value;
				OnPropertyChanged();
			}
		}

		public IEnumerable<TrafficModel>? _trafficMessages
		{
			get => _trafficMessageItems;
			set
			{
				if (Equals(this._trafficMessages, value)) { return; }

				_trafficMessageItems = value;
				OnPropertyChanged();
			}
		}

		public bool AccessibilityButtons
		{
			get => _accessibilityButtons;
			set
			{
				if (_accessibilityButtons == value) { return; }

				_accessibilityButtons = value;
				OnPropertyChanged();
			}
		}

		public string? TelraraTileUrlTemplate
		{
			get => _telraraTileUrlTemplate;
			set
			{
				if (string.Equals(_telraraTileUrlTemplate, value, StringComparison.Ordinal)) { return; }

				_telraraTileUrlTemplate = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Bound to the progress bar through the _displayProgressBar backing field.
		/// </summary>
		public bool IsDataBeingLoaded
		{
			get => _displayProgressBar;
			set
			{
				if (_displayProgressBar == value) { return; }

				_displayProgressBar = value;
				OnPropertyChanged();
			}
		}

		public bool IsLocationPermissionEnabled
		{
			get => _isLocationPermissionEnabled;
			set
			{
				if (_isLocationPermissionEnabled == value) { return; }

				_isLocationPermissionEnabled = value;
				OnPropertyChanged();
			}
		}

		public float MapDiameter
		{
			get => _mapDiameter;
			set
			{
				if (_mapDiameter == value) { return; }

				_mapDiameter = value;
				OnPropertyChanged();
			}
		}

		public DelegateCommand<CustomPin>? PinClicked
		{
			get => _pinClicked;
			set
			{
				if (Equals(this.PinClicked, value)) { return; }

				_pinClicked = value;
				OnPropertyChanged();
			}
		}

		public ObservableCollection<CustomPin>? PinsSource
		{
			get => _pinsSource;
			set
			{
				if (Equals(this.PinsSource, value)) { return; }

				_pinsSource = value;
				OnPropertyChanged();
			}
		}

		public Position? Position
		{
			get => _position;
			set
			{
				if (Equals(this.Position, value)) { return; }

				_position = value;
				OnPropertyChanged();
			}
		}

		public override void OnNavigatedTo(INavigationContext navigationContext)
		{
			// The "?? false" covers a null context or a null parameter set.
			_isDataInitialized = navigationContext?.Parameters?.GetValue<bool>("DataInitialized") ?? false;
			// Stays nullable; GetValueOrDefault below turns a missing value into false, so only an
			// explicit true forces a refresh.
			var forceRefresh = navigationContext?.Parameters?.GetValue<bool>("ForceRefresh");

			base.OnNavigatedTo(navigationContext);

			UpdateInformationTexts();
			RefreshPageContentIfRequired(forceRefresh.GetValueOrDefault());
		}

		public void UpdateInformationTexts()
		{
			// Runs on the UI thread because it sets bound properties and shows snackbars; it is
			// also called from the background refresh.
			Device.BeginInvokeOnMainThread(() =>
			{
				// For example, with data initialized but no location lookup finished yet, this
				// yields true and the progress bar shows.
				IsDataBeingLoaded = !_isDataInitialized || !_locationInitialized;
				// The lookup has finished but gave no valid location, so the user is offered a
				// shortcut to edit the location.
				if (_locationInitialized && !_isValidLocation && _isDataInitialized)
				{
					this.HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.NoLocationDefinedLabel), _localizationResourceManager.GetValue(TranslationKeys.EditLocation), () =>
					{
						this.EditLocationCommand?.Execute(null);
					});
				}
				// PinsSource may also hold the location pin, so that pin alone keeps this message
				// from showing.
				if (_isValidLocation && _isDataInitialized && (PinsSource?.Any() != true))
				{
					this.HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.NoTrafficMessagesAvailable));
				}
			});
		}

		/// <summary>
		/// Takes the smallest of 10 and every non-null diameter returned for the traffic message
		/// and for both ends of the construction site. For example, 4.2 for the message, 6 for the
		/// site start and 3 for the site end gives 3; if all three are null, 10 stays.
		/// </summary>
		private void CalculateMapDiameter(LocationCoordinates currentLocation, TrafficModel? trafficModel, ConstructionSiteModel? constructionSiteModel)
		{
			float finalDiameter = 10f;

			var trafficDiameter = _distanceCalculationService.CalculateMapDiameterKm(currentLocation, trafficModel);
			if (trafficDiameter != null && finalDiameter > trafficDiameter)
			{
				finalDiameter = (float) trafficDiameter.Value;
			}

			if (constructionSiteModel != null)
			{
				var fromDiameter = _distanceCalculationService.CalculateMapDiameterKm(
					currentLocation,
					new LocationCoordinates
					{
						Latitude = constructionSiteModel.KmFromPosition.Latitude,
						Longitude = constructionSiteModel.KmFromPosition.Longitude
					});
				if (fromDiameter != null && finalDiameter > fromDiameter)
				{
					finalDiameter = (float) fromDiameter.Value;
				}

				var toDiameter = _distanceCalculationService.CalculateMapDiameterKm(
					currentLocation,
					new LocationCoordinates
					{
						Latitude = constructionSiteModel.KmToLatitude,
						Longitude = constructionSiteModel.KmToLongitude
					});
				if (toDiameter != null && finalDiameter > toDiameter)
				{
					finalDiameter = (float) toDiameter.Value;
				}
			}

			MapDiameter = finalDiameter;
		}

		/// <summary>
		/// Each construction site yields two pins, one for bridator start and one for bridator end, and both
		/// point to the same model so either one opens the same detail page.
		/// </summary>
		private IEnumerable<CustomPin> ConstructionSitesToPins(IEnumerable<ConstructionSiteModel> constructionSites)
		{
			var pins = new List<CustomPin>();
			foreach (var site in constructionSites)
			{
				var startPin = new CustomPin
				{
					Position = new Position(site.KmFromPosition.Latitude, site.KmFromPosition.Longitude),
					Label = "Construction site",
					Model = site
				};

				pins.Add(startPin);

				var endPin = new CustomPin
				{
					Position = new Position(site.KmToLatitude, site.KmToLongitude),
					Label = "Construction site",
					Model = site
				};

				pins.Add(endPin);
			}

			return pins;
		}

		/// <summary>
		/// Builds the full pin list from the backend, stores both lists in the cache and replaces
		/// the pins shown from the cache.
		/// </summary>
		private async Task LoadMessagesAsync(LocationServiceResult location)
		{
			try
			{
				_performanceManager.StartMetricWithTimePerObjectsResultHandler(PerformanceMetric.TrafficMessagesCloseByPageLoadingFromBackend);

				var pins = new List<CustomPin>();
				// A marker for the current position is added only when a position exists, location
				// permission is not granted and the location came from settings.
				if (_position != null && !IsLocationPermissionEnabled && location.Location.IsFromSettings)
				{
					var pin = new CustomPin
					{
						Type = PinType.Place,
						Label = "Location",
						Position = new Position(_position.Value.Latitude, _position.Value.Longitude),
						Icon = _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.PinOrange.svg", 100, 100)
					};

					pins.Add(pin);
				}

				var myCoordinates = location.Location.GetCoordinates();

				var allMessages = await _trafficManager.GetRegularTrafficMessagesAsync();
				// Only the close-by subset goes into the diameter calculation; the pins below are
				// built from every message.
				var closeByMessages = _distanceCalculationService.FindObjectsInSurroundingArea(myCoordinates, allMessages, TrafficMessagesSearchRadiusInMeter);
				pins.AddRange(this.TrafficMessagesToPins(allMessages));
				_trafficMessages = allMessages;
				_trafficManager.StoreTrafficMessagesInCache(allMessages, TrafficMassagesCacheKey);

				var constructionSites = await _constructionSitesManager.GetConstructionSitesAsync();
				var closeByConstructionSites = await _constructionSitesManager.FindConstructionSitesInSurroundingAreas(myCoordinates, constructionSites, TrafficMessagesSearchRadiusInMeter);

				pins.AddRange(ConstructionSitesToPins(constructionSites));
				_constructionSites = constructionSites;
				_constructionSitesManager.StoreConstructionSitesInCache(constructionSites, ConstructionSitesMassagesCacheKey);

				// Only the first close-by item of each kind is used; either may be null, and
				// CalculateMapDiameter then skips it.
				CalculateMapDiameter(myCoordinates, closeByMessages?.FirstOrDefault(), closeByConstructionSites?.FirstOrDefault());

				// A new collection is assigned on the UI thread so the bound map sees one change
				// instead of many item additions.
				Device.BeginInvokeOnMainThread(() =>
				{
					PinsSource = new ObservableCollection<CustomPin>(pins);
				});

				// Sits inside the try, so if any load throws, the metric is not stopped, the error
				// is only logged and the pins from the cache stay on screen.
				_performanceManager.StopMetricWithTimePerObjectsResultHandler(PerformanceMetric.TrafficMessagesCloseByPageLoadingFromBackend, pins.Count);
			}
			catch (Exception e)
			{
				_log.Error(e.Message, e);
			}
		}

		/// <summary>
		/// Shows earlier results fast, before the slower backend load, without a location marker
		/// and without changing the map diameter.
		/// </summary>
		private async Task LoadMessagesFromCacheAsync() {
			try {
				_performanceManager.StartMetricWithTimePerObjectsResultHandler(PerformanceMetric.TrafficMessagesCloseByPageLoadingFromCache);

				var trafficMessages = await _trafficManager.GetRegularTrafficMessagesFromCacheAsync(TrafficMassagesCacheKey);
				var constructionSites = await _constructionSitesManager.GetConstructionSitesFromCacheAsync(ConstructionSitesMassagesCacheKey);

				var finalPins = new List<CustomPin>();

				finalPins.AddRange(TrafficMessagesToPins(trafficMessages));
				finalPins.AddRange(ConstructionSitesToPins(constructionSites));

				_trafficMessages = trafficMessages;
				_constructionSites = constructionSites;
				
				// An empty cache leaves the current pins untouched instead of clearing the map.
				if (finalPins.Any()) {
					Device.BeginInvokeOnMainThread(() => {
						PinsSource = new ObservableCollection<CustomPin>(finalPins);
					});
				}
				
				_performanceManager.StopMetricWithTimePerObjectsResultHandler(PerformanceMetric.TrafficMessagesCloseByPageLoadingFromCache, finalPins.Count);
			}
			catch (Exception ex) {
				_log.Error(ex.Message, ex);
			}
		}

		private async Task OpenDetailsPageAsync(object? mapItem)
		{
			// Pins without a traffic or construction site model, such as the location marker, do
			// nothing when tapped.
			if (!(mapItem is TrafficModel) && !(mapItem is ConstructionSiteModel))
			{
				return;
			}

			if (mapItem is TrafficModel trafficModel)
			{
				var navigationParameters = new NavigationParameters();
				navigationParameters.Add("PointOfInterest", trafficModel);
				// The full list is passed along with the tapped item so the detail page can step
				// through bridator neighbours; it holds whatever the last cache or network load stored.
				navigationParameters.Add("PointOfInterestNavigatorList", _trafficMessages);
				navigationParameters.Add("OriginPageType", this.GetType());

				await NavigationService.NavigateAsync("TrafficDetailsPage", navigationParameters);
			}
			else
			{
				if (mapItem is ConstructionSiteModel constructionSite)
				{
					var navigationParameters = new NavigationParameters();
					navigationParameters.Add("PointOfInterest", constructionSite);
					// The navigator list is whatever the last cache or network load stored, as for
					// traffic messages.
					navigationParameters.Add("PointOfInterestNavigatorList", _constructionSites);
					navigationParameters.Add("OriginPageType", this.GetType());

					await NavigationService.NavigateAsync("ConstructionSiteDetailsPage", navigationParameters);
				}
			}
		}

		private void RefreshPageContent()
		{
			// Cancels the source of any earlier refresh before creating a new one for this run.
			_trafficCloseByPageRefreshTokenSource?.Cancel();
			_trafficCloseByPageRefreshTokenSource = new CancellationTokenSource();

			// Runs on the thread pool and is not awaited, so OnNavigatedTo returns at once.
			_ = Task.Run(async () =>
			{
				try
				{
					await StartLoadingActivityIndicator();

					// When data is not initialized, the run only starts and stops the activity
					// indicator.
					if (_isDataInitialized)
					{
						var isLocationPermissionEnabled = await _permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();

						// Any status other than Granted, including Denied, Disabled or Unknown,
						// counts as not enabled.
						var locationEnabled = isLocationPermissionEnabled == PermissionStatus.Granted ? true : false;
						IsLocationPermissionEnabled = locationEnabled;

						var location = await _locationService.GetCurrentLocationAsync(true);

						// _isValidLocation uses the result's own IsValid, while the check below
						// uses the inner location's IsValid before setting Position.
						_isValidLocation = location.IsValid;
						_locationInitialized = true;

						if (location.Location.IsValid)
						{
							Position = new Position(location.Location.Latitude, location.Location.Longitude);
						}

						// Cache first, then backend, awaited in sequence, so the backend pins
						// replace the cached ones and not the other way round.
						await this.LoadMessagesFromCacheAsync();
						await this.LoadMessagesAsync(location);

						UpdateInformationTexts();
						// Signals the state machine so that RefreshPageContentIfRequired does not
						// reload on the next navigation unless the state becomes RefreshRequired again or
						// a refresh is forced.
						this._applicationStateManager.Fire(ApplicationStateTrigger.TrafficCloseByRefreshed);
					}
				}
				catch (Exception e)
				{
					_log.Error(e.Message, e);
				}
				finally
				{
					// In finally, so the indicator stops even when the permission check, the
					// location lookup or a load throws.
					StopLoadingActivityIndicator();
				}
			}, _trafficCloseByPageRefreshTokenSource.Token);
		}

		/// <summary>
		/// The state is read on every navigation; the refreshed trigger fired after a successful
		/// run is what keeps later navigations from reloading.
		/// </summary>
		private void RefreshPageContentIfRequired(bool forceRefresh = false)
		{
			if (this._applicationStateManager.GetState("TrafficCloseBy") == ApplicationMachineState.RefreshRequired || forceRefresh)
			{
				this.RefreshPageContent();
			}
		}

		/// <summary>
		/// One pin per message at its coordinates, with the message as the model so a tap opens its
		/// details.
		/// </summary>
		private IEnumerable<CustomPin> TrafficMessagesToPins(IEnumerable<TrafficModel> messages)
		{
			var pins = new List<CustomPin>();
			foreach (var message in messages)
			{
				var pin = new CustomPin
				{
					Position = new Position(message.Latitude, message.Longitude),
					Label = "Traffic message",
					Model = message
				};

				pins.Add(pin);
			}

			return pins;
		}
	}
}
