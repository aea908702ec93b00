/*
 * Shows one charging station's details. UpdatePageContentAsync stores the station and builds a
 * single map pin for it. The commands created in the constructor read SelectedChargingStation to
 * open its website, dial its phone, copy text, open price links, show it on the map page, or start
 * navigation from the device's current location. The station must be set before OpenLinkCommand or
 * OpenPhoneCommand runs, because both read its members without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
using Prism.Services;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms.Maps;

namespace BRIDATOR.FENREVO.Unterwegs.ChargingStationModule.ViewModels
{
	public class ChargingStationDetailsPageViewModel : BaseDetailsPageViewModel<EChargingStationModel>
	{
		private readonly IPhoneDialer _phoneDialer;
		private readonly IAppNavigationService _appNavigationService;
		private readonly ILocationService _locationService;
		private readonly IMapDrawingService _mapDrawingService;

		public ChargingStationDetailsPageViewModel(
			ILoggerProxy log,
			INavigationServiceProxy navigationService,
			IMatomoAnalyticsDecorator matomoAnalytics,
			IEventAggregator eventAggregator,
			IThemeService themeService,
			IRegionManager regionManager,
			IBootstrapper bootstrapper,
			IAccessibilityService accessibilityService,
			ISettings settings,
			IBrowserProxy browserProxy,
			IPageDialogService pageDialogService,
			IClipboard clipboard,
			IBrowserProxy browser,
			IPhoneDialer phoneDialer,
			IAppNavigationService appNavigationService,
			ILocationService locationService,
			IMapDrawingService mapDrawingService)
			: base(log,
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
			_appNavigationService = appNavigationService;
			_locationService = locationService;
			_mapDrawingService = mapDrawingService;

			// Uses the separately injected browser parameter, not the browserProxy that is handed
			// to the base class.
			OpenLinkCommand = new DelegateCommand(async () =>
				await browser.OpenAsync(SelectedChargingStation.Website));

			CopyToClipboard = new DelegateCommand<string>(async text =>
				await ExecuteCopyToClipboard(clipboard, text));

			OpenPhoneCommand = new DelegateCommand(() =>
				OpenPhone(SelectedChargingStation.Telephone));

			StartNavigationCommand = new DelegateCommand(StartNavigation);

			NavigateToMapCommand = new DelegateCommand(async () =>
			{

				// The map page receives the whole station model under the key "PointOfInterest".
				var navParameters = new NavigationParameters();
				navParameters.Add("PointOfInterest",
					SelectedChargingStation);
				// The proxy is cast with as to Prism's INavigationService, so NavigateAsync can be
				// called with a route name and parameters.
				await (navigationService as INavigationService).NavigateAsync("Map", 
					navParameters);

			});

			// The link comes from the command parameter, not from the station model.
			OpenPricesInfoCommand = new DelegateCommand<string>(async link => await OpenBrowser(link));
		}

		/// <summary>
		/// This is the analytics action that the page supplies to the base class.
		/// </summary>
		public override MatomoAction MatomoTrackingAction => MatomoAction.EChrgingStationDetailsOpened;

		private DelegateCommand<string> _copyToClipboard;

		public DelegateCommand<string> CopyToClipboard
		{
			get => _copyToClipboard;
			set => SetProperty(ref _copyToClipboard, value);
		}


		private DelegateCommand _openLinkCommand;

		public DelegateCommand OpenLinkCommand
		{
			get => _openLinkCommand;
			set => SetProperty(ref _openLinkCommand, value);
		}

		private DelegateCommand<string> _openPricesInfoCommand;

		public DelegateCommand<string> OpenPricesInfoCommand
		{
			get => _openPricesInfoCommand;
			set => SetProperty(ref _openPricesInfoCommand, value);
		}

		private DelegateCommand _openPhoneCommand;

		public DelegateCommand OpenPhoneCommand
		{
			get => _openPhoneCommand;
			set => SetProperty(ref _openPhoneCommand, value);
		}

		private EChargingStationModel _selectedChargingStation;

		public EChargingStationModel SelectedChargingStation
		{
			get => _selectedChargingStation;
			set => SetProperty(ref _selectedChargingStation, value);
		}

		private DelegateCommand _startNavigationCommand;
		public DelegateCommand StartNavigationCommand
		{
			get => _startNavigationCommand;
			set => SetProperty(ref _startNavigationCommand, value);
		}
		/// <summary>
		/// Sets the shown station and rebuilds the pin list with a single pin at bridator coordinates;
		/// nothing is awaited, so a completed task is returned.
		/// </summary>
		public override Task UpdatePageContentAsync(EChargingStationModel item)
		{
			SelectedChargingStation = item;

			// Each update replaces the pin list with a new one, so a previous station's pin does
			// not stay on the map.
			CustomPins = new List<CustomPin>
			{
				new()
				{
					Position = new Position(item.Latitude, item.Longitude),
					Label = item.Label,
					Icon = _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapPins.e-charching_station_M.svg")
				}
			};

			return Task.CompletedTask;
		}

		private void OpenPhone(string number)
		{
			try
			{
				// The dialer opens only for a non-null number that contains at least one digit.
				// For example, "n/a" is skipped and "+1 (5)" is dialed.
				if (number is not null && number.Any(char.IsDigit))
				{
					_phoneDialer.Open(number);
				}
			}

			catch (Exception e)
			{
				// A failure from the dialer is logged and not rethrown, so the command never
				// throws.
				_log.Error(e.Message, e);
			}
		}
		/// <summary>
		/// This is an async void command handler, so every exception has to be caught here, because
		/// nothing awaits it.
		/// </summary>
		private async void StartNavigation()
		{
			try
			{
				await StartActivityIndicator();

				var location = await _locationService.GetCurrentLocationAsync(false, false);

				// A route by address is preferred when both the current address and the station's
				// full address are non-blank. Otherwise it falls back to coordinates, which may be
				// null.
				if (!string.IsNullOrWhiteSpace(location.Location?.Address))
				{
					if (!string.IsNullOrWhiteSpace(SelectedChargingStation?.FullAddress))
					{
						await _appNavigationService.StartNavigationAsync(location.Location.Address, SelectedChargingStation.FullAddress);
						// The return skips the coordinate fallback, but the finally block still
						// runs.
						return;
					}
				}

				// If GetCurrentLocationAsync returns null, reading location.Location throws here
				// or above, and the general catch logs it.
				await _appNavigationService.StartNavigationAsync(
					location.Location?.Latitude, location.Location?.Longitude,
					SelectedChargingStation?.Latitude, SelectedChargingStation?.Longitude);
			}
			catch (BadLocationException e)
			{
				_log.Error(e.Message, e);
				// Only this exception type shows the user a translated message in a snackbar. Any
				// other exception is only logged.
				HandleSnackBarMessage(TranslationHelper.GetResource(TranslationKeys.BadRouteErrorMessage));

			}
			catch (Exception e)
			{
				_log.Error(e.Message, e);
			}
			finally
			{
				// This runs after the early return and after either catch, so the indicator
				// started above is always stopped.
				StopActivityIndicator();
			}
		}
	}
}
