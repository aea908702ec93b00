using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Exceptions;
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
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms.Maps;

namespace BRIDATOR.FENREVO.Unterwegs.ParkAndDriveModule.ViewModels
{
    /// <summary>
    /// View model for the park and drive details page: one car park with its map pin.
    /// </summary>
    [Description("Park and drive details page")]
    public class ParkAndDriveDetailsPageViewModel : BaseDetailsPageViewModel<ParkAndDriveModel>
    {
        private readonly IAppNavigationService _appNavigationService;
        private readonly ILocationService _locationService;
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly IMapDrawingService _mapDrawingService;
        private ParkAndDriveModel _selectedParkAndDrive;

        /// <summary>
        /// Creates the view model with its navigation and map commands.
        /// </summary>
        public ParkAndDriveDetailsPageViewModel(ILoggerProxy log, INavigationServiceProxy navigationService, IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator, IThemeService themeService, IRegionManager regionManager, IBootstrapper bootstrapper,
            IAccessibilityService accessibilityService, ISettings settings, IBrowserProxy browserProxy, IMapDrawingService mapDrawingService,
            IAppNavigationService appNavigationService, ILocationService locationService, LocalizationResourceManager localizationResourceManager,
            IPageDialogService pageDialogService)
            : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, regionManager, bootstrapper, accessibilityService,
                settings, browserProxy, pageDialogService)
        {
            _mapDrawingService = mapDrawingService;
            _appNavigationService = appNavigationService;
            _locationService = locationService;
            _localizationResourceManager = localizationResourceManager;

            NavigationCommand = new DelegateCommand(async () => await StartNavigationAsync(SelectedParkAndDrive));
            NavigateToMapCommand = new DelegateCommand(async () =>
                await navigationService.NavigateAsync("Map", new NavigationParameters { { "PointOfInterest", SelectedParkAndDrive } }));
        }

        /// <inheritdoc />
        public override MatomoAction MatomoTrackingAction => MatomoAction.ParkAndDriveDetailsOpened;

        /// <summary>
        /// The shown park and drive car park.
        /// </summary>
        public ParkAndDriveModel SelectedParkAndDrive
        {
            get => _selectedParkAndDrive;
            set
            {
                if (Equals(_selectedParkAndDrive, value)) return;
                _selectedParkAndDrive = value;
                OnPropertyChanged(nameof(SelectedParkAndDrive));
            }
        }

        /// <inheritdoc />
        public override Task UpdatePageContentAsync(ParkAndDriveModel item)
        {
            if (item == null)
            {
                return Task.CompletedTask;
            }

            SelectedParkAndDrive = item;
            if (item.Road?.CountryCode != null)
            {
                CountryImage = GetCountryImage(item.Road.CountryCode);
            }

            IsSignSquare = item.Road?.ShapeSign?.Equals("square") ?? true;
            SetKilometerTexts(item.Km ?? 0, item.Km ?? 0);
            CustomPins = new List<CustomPin>
            {
                new CustomPin
                {
                    Position = new Position(item.Latitude, item.Longitude),
                    Label = item.Name,
                    Icon = _mapDrawingService.SvgToPngToByteArray("BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapPins.park_and_drive_M.svg", 72, 72)
                }
            };

            return Task.CompletedTask;
        }

        private async Task StartNavigationAsync(ParkAndDriveModel parkAndDrive)
        {
            try
            {
                await StartActivityIndicator();
                var currentLocation = (await _locationService.GetCurrentLocationAsync()).Location;
                await _appNavigationService.StartNavigationAsync(currentLocation?.Latitude, currentLocation?.Longitude, parkAndDrive?.Latitude, parkAndDrive?.Longitude);
            }
            catch (BadLocationException e)
            {
                _log.Error(e.Message, e);
                HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.BadRouteErrorMessage));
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
    }
}
