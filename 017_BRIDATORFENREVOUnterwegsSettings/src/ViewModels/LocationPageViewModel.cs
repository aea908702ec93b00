/*
 * Drives the location settings page by showing the location-when-in-use permission state through
 * captions, an icon and a command, and by letting the user pick a fixed address while that
 * permission is not granted. Each time the page appears it reads the permission state again. While
 * the page is shown, it repeats that check whenever an ApplicationActivatedEvent is published.
 * Picking a suggestion flows through the overridden OnPropertyChanged, which shows the map with a
 * single pin. It then stores or removes the predefined location through the user info manager and
 * fires LocationChanged on the application state manager. On disappearing it unsubscribes and
 * fires LocationChanged again if the permission status differs from the one captured on first
 * appearance.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

using BRIDATOR.FENREVO.CommonLibraries.Logging;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;

namespace BRIDATOR.FENREVO.Unterwegs.SettingsModule.ViewModels
{
    /// <summary>
    /// Modules location settings view model class.
    /// </summary>
    [Description("Location settings page")]
    public class LocationPageViewModel : ViewModelBase
    {
        #region Constants

        /// <summary>
        /// Embedded SVG resource used as the marker for the selected location; OnPropertyChanged
        /// converts it to image bytes each time it builds a pin.
        /// </summary>
        private const string PinIcon = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.PinOrange.svg";

        #endregion

        #region Fields

        private readonly IApplicationStateManager _applicationStateManager;
        readonly IMapDrawingService _mapDrawingService;
        private readonly LocalizationResourceManager _localizationResourceManager;
        /// <summary>
        /// Used only inside the GoToLocationServices commands, to open either the system location
        /// settings or the app's own settings page.
        /// </summary>
        private readonly IDeviceSettingsManager _locationService;
        private readonly IPermissions _permissions;
        private readonly IUserInfoManager _userInfoManager;
        private readonly IUserInfoService _userInfoService;

        /// <summary>
        /// Holds the token from the subscription made in OnAppearing, which OnDisappearing hands
        /// back to unsubscribe; only the latest token is kept, so appearing and disappearing are
        /// expected to alternate.
        /// </summary>
        private SubscriptionToken _applicationActivatedEventToken;

        /// <summary>
        /// The initial permission status where the app was started
        /// </summary>
        private PermissionStatus? _initialPermissionStatus;

        /// <summary>
        /// Backing fields for the bindable properties below; every value except MapTileUrlTemplate
        /// and the two entry texts is set in CheckLocationStatusAsync or in the SelectedSuggestion
        /// branch of OnPropertyChanged.
        /// </summary>
        private string _entryDescription;
        private string _entryPlaceholder;
        private DelegateCommand _goToLocationServices;
        private string _imageName;
        private bool _isAdressEnabled;
        private bool _isMapVisible;
        private string _locationInputCaption;
        private string _locationInputDescription;
        private string _locationServicesCaption;
        private FormattedString _locationServicesDescription;
        private string _mapTileUrlTemplate;
        private ObservableCollection<CustomPin> _pins;
        private LocationModel _selectedSuggestion;
        private ObservableCollection<LocationModel> _suggestions;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LocationPageViewModel"/> class.
        /// </summary>
        /// <param name="log">Log interface.</param>
        /// <param name="navigationService">Navigation service interface for navigation.</param>
        /// <param name="matomoAnalytics">Matomo analytics interface.</param>
        /// <param name="eventAggregator">Event aggregator interface.</param>
        /// <param name="permissions">Permission interface instanc</param>
        /// <param name="locationService">Location service instance.</param>
        /// <param name="themeService">Theme service interface.</param>
        /// <param name="localizationResourceManager">Location manager interface.</param>
        /// <param name="settings">Settings instance with app configuration.</param>
        /// <param name="accessibilityService">Accessibility service interface.</param>
        /// <param name="userInfoManager">User info manager instance for operating with static user informations.</param>
        /// <param name="userInfoService">User info service instance for operating with dynamic user informations.</param>
        public LocationPageViewModel(
            ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            IPermissions permissions,
            IDeviceSettingsManager locationService,
            IThemeService themeService,
            LocalizationResourceManager localizationResourceManager,
            ISettings settings,
            IAccessibilityService accessibilityService,
            IUserInfoManager userInfoManager,
            IUserInfoService userInfoService,
            IApplicationStateManager applicationStateManager,
            IMapDrawingService mapDrawingService)
            : base(
                  log,
                  navigationService,
                  matomoAnalytics,
                  eventAggregator,
                  themeService,
                  accessibilityService)
        {
            _localizationResourceManager = localizationResourceManager;
            _permissions = permissions;
            _locationService = locationService;

            _userInfoManager = userInfoManager;
            _userInfoService = userInfoService;

            _applicationStateManager = applicationStateManager;
            _mapDrawingService = mapDrawingService;

            // The map starts hidden and becomes visible only when OnPropertyChanged sees a
            // SelectedSuggestion with a non-empty address.
            IsMapVisible = false;
            MapTileUrlTemplate = settings.Global().MapTileUrlTemplate;

            // The entry texts are read once at construction, unlike the captions and descriptions
            // that CheckLocationStatusAsync sets again on every permission check.
            EntryDescription = _localizationResourceManager.GetValue(TranslationKeys.LocationLabel);
            EntryPlaceholder = _localizationResourceManager.GetValue(TranslationKeys.LocationPlaceholder);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the entry field description.
        /// </summary>
        public string EntryDescription
        {
            get => _entryDescription;
            set
            {
                // Compares ordinally and returns early on an equal value, so no change
                // notification is raised. Every setter in this class follows the same pattern, and
                // each notification passes through the overridden OnPropertyChanged below.
                if (string.Equals(_entryDescription, value, StringComparison.Ordinal))
                {
                    return;
                }

                _entryDescription = value;

                OnPropertyChanged(nameof(EntryDescription));
            }
        }

        /// <summary>
        /// Gets or sets the entry field placeholder.
        /// </summary>
        public string EntryPlaceholder
        {
            get => _entryPlaceholder;
            set
            {
                if (string.Equals(_entryPlaceholder, value, StringComparison.Ordinal))
                {
                    return;
                }

                _entryPlaceholder = value;

                OnPropertyChanged(nameof(EntryPlaceholder));
            }
        }

        /// <summary>
        /// Gets or sets the command for navigation to the application settings page.
        /// </summary>
        public DelegateCommand GoToLocationServices
        {
            get => _goToLocationServices;
            set
            {
                // CheckLocationStatusAsync assigns a freshly created command on every run, so the
                // bound control gets a new command after each permission check.
                if (Equals(_goToLocationServices, value))
                {
                    return;
                }

                _goToLocationServices = value;

                OnPropertyChanged(nameof(GoToLocationServices));
            }
        }

        /// <summary>
        /// Gets or sets the name of the image.
        /// </summary>
        public string ImageName
        {
            get => _imageName;
            set
            {
                if (string.Equals(_imageName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _imageName = value;

                OnPropertyChanged(nameof(ImageName));
            }
        }

        /// <summary>
        /// Flag for enabling or disabling the location selection entry.
        /// </summary>
        public bool IsAdressEnabled
        {
            get => _isAdressEnabled;
            set
            {
                // The entry is enabled in both states without granted permission, so a fixed
                // address can stand in for the device location. It is disabled once permission is
                // granted.
                if (_isAdressEnabled == value)
                {
                    return;
                }

                _isAdressEnabled = value;

                OnPropertyChanged(nameof(IsAdressEnabled));
            }
        }

        /// <summary>
        /// Switch for map visibility.
        /// </summary>
        public bool IsMapVisible
        {
            get => _isMapVisible;
            set
            {
                if (_isMapVisible == value)
                {
                    return;
                }

                _isMapVisible = value;

                OnPropertyChanged(nameof(IsMapVisible));
            }
        }

        /// <summary>
        /// Gets or sets the location input field caption.
        /// </summary>
        public string LocationInputCaption
        {
            get => _locationInputCaption;
            set
            {
                if (string.Equals(_locationInputCaption, value, StringComparison.Ordinal))
                {
                    return;
                }

                _locationInputCaption = value;

                OnPropertyChanged(nameof(LocationInputCaption));
            }
        }

        /// <summary>
        /// Gets or sets the location input field description.
        /// </summary>
        public string LocationInputDescription
        {
            get => _locationInputDescription;
            set
            {
                if (string.Equals(_locationInputDescription, value, StringComparison.Ordinal))
                {
                    return;
                }

                _locationInputDescription = value;

                OnPropertyChanged(nameof(LocationInputDescription));
            }
        }

        /// <summary>
        /// Gets or sets the location service caption.
        /// </summary>
        public string LocationServicesCaption
        {
            get => _locationServicesCaption;
            set
            {
                if (string.Equals(_locationServicesCaption, value, StringComparison.Ordinal))
                {
                    return;
                }

                _locationServicesCaption = value;

                OnPropertyChanged(nameof(LocationServicesCaption));
            }
        }

        /// <summary>
        /// Gets or sets the location service description.
        /// </summary>
        public FormattedString LocationServicesDescription
        {
            get => _locationServicesDescription;
            set
            {
                if (Equals(_locationServicesDescription, value))
                {
                    return;
                }

                _locationServicesDescription = value;

                OnPropertyChanged(nameof(LocationServicesDescription));
            }
        }
        /// <summary>
        /// Gets or sets the URL template for the map tiles.
        /// </summary>
        public string MapTileUrlTemplate
        {
            get => _mapTileUrlTemplate;
            set
            {
                if (string.Equals(_mapTileUrlTemplate, value, StringComparison.Ordinal))
                {
                    return;
                }

                _mapTileUrlTemplate = value;

                OnPropertyChanged(nameof(MapTileUrlTemplate));
            }
        }
        /// <summary>
        /// Gets or sets the current pin on the map.
        /// </summary>
        public ObservableCollection<CustomPin> Pins
        {
            get => _pins;
            set
            {
                // ObservableCollection does not override Equals, so this compares references.
                // Assigning a new collection that holds the same pin still raises a notification.
                if (Equals(Pins, value))
                {
                    return;
                }

                _pins = value;

                OnPropertyChanged(nameof(Pins));
            }
        }

        /// <summary>
        /// Gets or sets the selected suggestion.
        /// </summary>
        public LocationModel SelectedSuggestion
        {
            get => _selectedSuggestion;
            set
            {
                // A real change here is what triggers the map update and the store or remove of
                // the predefined location, by way of the SelectedSuggestion branch in
                // OnPropertyChanged.
                if (Equals(_selectedSuggestion, value))
                {
                    return;
                }

                _selectedSuggestion = value;

                OnPropertyChanged(nameof(SelectedSuggestion));
            }
        }
        /// <summary>
        /// Gets or sets the suggestions.
        /// </summary>
        public ObservableCollection<LocationModel> Suggestions
        {
            get => _suggestions;
            set
            {
                if (Equals(Suggestions, value))
                {
                    return;
                }

                _suggestions = value;

                OnPropertyChanged(nameof(Suggestions));
            }
        }

        #endregion

        #region Methods

        /// <inheritdoc/>
        public override async void OnAppearing()
        {
            try
            {
                // The base call runs before the permission work, so the base view model's
                // appearing logic is not delayed by the awaits below.
                base.OnAppearing();

                // The null-coalescing assignment captures the status only on the first appearance
                // of this instance. Later appearances keep that value, so OnDisappearing always
                // compares against the status seen when the page was first shown.
                _initialPermissionStatus ??= await _permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();

                // The async lambda passed to Subscribe is not awaited by anything. It therefore
                // catches and logs its own exceptions, so a failing re-check after an activation
                // event is not lost.
                _applicationActivatedEventToken = _eventAggregator.GetEvent<ApplicationActivatedEvent>().Subscribe(async (parameters) =>
                {
                    try
                    {
                        await CheckLocationStatusAsync();
                    }
                    catch (Exception ex)
                    {
                        _log.Error(ex.Message, ex);
                    }
                });

                // Runs the check once right away, so the captions, icon and command are filled
                // before any activation event arrives.
                await CheckLocationStatusAsync();
            }
            catch (Exception ex)
            {
                // OnAppearing is async void, so failures from the permission query or the check
                // are logged here rather than passed to the caller.
                _log.Error(ex.Message, ex);
            }
        }

        /// <inheritdoc/>
        public override async void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();

                // The unsubscribe comes before the status comparison, so no further
                // activation-triggered check runs for a page that is leaving.
                _eventAggregator.GetEvent<ApplicationActivatedEvent>().Unsubscribe(_applicationActivatedEventToken);

                // For example, a status of Denied on first appearance and Granted now fires
                // LocationChanged, while an unchanged status fires nothing here. Selections saved
                // in SaveLocationAsync fire their own trigger.
                if (_initialPermissionStatus != await _permissions.CheckStatusAsync<Permissions.LocationWhenInUse>())
                {
                    _applicationStateManager.Fire(ApplicationStateTrigger.LocationChanged);
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }

        /// <inheritdoc/>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Only a stored location is applied; with none, SelectedSuggestion keeps bridator current
            // value. Setting it raises OnPropertyChanged, which draws the pin, but the save is
            // skipped because the value equals the stored location.
            if (_userInfoService.PredefinedLocation is not null)
            {
                SelectedSuggestion = _userInfoService.PredefinedLocation;
            }
        }

        /// <inheritdoc/>
        public override async void OnPropertyChanged(string propertyName)
        {
            try
            {
                // The base notification goes out first, so bindings see the new value before the
                // map and storage logic below runs.
                base.OnPropertyChanged(propertyName);

                // Only SelectedSuggestion drives the map and storage. Setting IsMapVisible and
                // Pins below calls this method again, and those calls stop at this check because
                // their property names differ.
                if (propertyName == nameof(SelectedSuggestion))
                {
                    var address = SelectedSuggestion?.Address;

                    IsMapVisible = !string.IsNullOrEmpty(address);

                    // Builds a one-pin collection only for a non-blank address, placing the pin at
                    // the suggestion's latitude and longitude with its address as the label.
                    // Otherwise Pins becomes null and the map shows no pin.
                    Pins = !string.IsNullOrWhiteSpace(address) && SelectedSuggestion is not null
                        ? new ObservableCollection<CustomPin>()
                        {
                            new CustomPin
                            {
                                Type = PinType.Place,
                                Label = SelectedSuggestion.Address,
                                Position = new Position(SelectedSuggestion.Latitude, SelectedSuggestion.Longitude),
                                Icon = _mapDrawingService.SvgToPngToByteArray(PinIcon, 100, 100)
                            }
                        }
                        : null;

                    // The cast to object makes this a reference comparison. The instance assigned
                    // in OnNavigatedTo is the stored object itself, so no save happens. Any other
                    // instance, or null while a location is stored, leads to a store or a remove.
                    // When both are null, nothing is saved.
                    if ((object)SelectedSuggestion != _userInfoService.PredefinedLocation)
                    {
                        await SaveLocationAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Checks the status of the location authorization and updates the UI accordingly.
        /// </summary>
        /// <returns>The <see cref="Task"/>Task.</returns>
        private async Task CheckLocationStatusAsync()
        {
            // The input description is the same in all three permission states; only the other
            // texts, the icon and the command differ.
            LocationInputDescription = _localizationResourceManager.GetValue(TranslationKeys.SettingsLocationText);

            // Used when the platform reports that a rationale should be shown for location
            // permission. The command opens the system location settings, and the address entry
            // stays enabled for a fixed location.
            if (_permissions.ShouldShowRationale<Permissions.LocationWhenInUse>())
            {
                ImageName = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.CloseSmall.svg";
                GoToLocationServices = new DelegateCommand(() => _locationService.OpenLocationSettings());

                LocationInputCaption = _localizationResourceManager.GetValue(TranslationKeys.SettingsLocationFixLocation);
                LocationServicesCaption = _localizationResourceManager.GetValue(TranslationKeys.SettingsLocationServiceDeactivated);
                LocationServicesDescription = CreateFormattedString(_localizationResourceManager.GetValue(TranslationKeys.SettingsLocationServiceActivateText));
                IsAdressEnabled = true;
            }
            else if (_permissions.CheckStatusAsync<Permissions.LocationWhenInUse>().Result == PermissionStatus.Granted)
            {
                // Reached only when no rationale is due and permission is granted. Device location
                // replaces a fixed address, so the entry is disabled and the map hidden.
                ImageName = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Check.svg";
                LocationInputCaption = _localizationResourceManager.GetValue(TranslationKeys.SettingsLocationRoughLocation);
                LocationServicesCaption = _localizationResourceManager.GetValue(TranslationKeys.SettingsLocationServiceActivated);
                LocationServicesDescription = CreateFormattedString(_localizationResourceManager.GetValue(TranslationKeys.SettingsLocationServiceDeactivateText));
                GoToLocationServices = new DelegateCommand(() => _locationService.OpenLocationSettings());
                IsAdressEnabled = false;
                IsMapVisible = false;

                // Setting the selection to null calls OnPropertyChanged, which clears Pins and, if
                // a location is still stored, starts SaveLocationAsync. The explicit remove call
                // follows, so the stored location is removed even when that path is skipped.
                if (SelectedSuggestion is not null)
                {
                    SelectedSuggestion = null;
                    await _userInfoManager.RemovePredefinedLocationAsync();
                }
            }
            else
            {
                // Covers every other status, such as permission never requested or denied without
                // a rationale. Here the command first asks for permission and then opens the app
                // settings page.
                ImageName = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.CloseSmall.svg";
                LocationInputCaption = _localizationResourceManager.GetValue(TranslationKeys.SettingsLocationFixLocation);
                LocationServicesCaption = _localizationResourceManager.GetValue(TranslationKeys.SettingsLocationServiceDeactivated);
                LocationServicesDescription = CreateFormattedString(_localizationResourceManager.GetValue(TranslationKeys.SettingsLocationServiceActivateText));
                GoToLocationServices = new DelegateCommand(async () =>
                {
                    // The request is awaited, so the debug log shows the returned status. The app
                    // settings page is opened afterwards whatever that status is.
                    var status = await _permissions.RequestAsync<Permissions.LocationWhenInUse>();
                    _log.Debug("Status of request permission for location: {0}", status);
                    _locationService.OpenApplicationSettings();
                });
                IsAdressEnabled = true;
            }
        }
        private FormattedString CreateFormattedString(string input)
        {
            // Splits the localized text at each literal "{0}" with a 500 ms regex timeout. For
            // example, "Open {0} to allow" gives "Open " and " to allow", which become the spans
            // "Open ", the underlined localized Settings word, and " to allow". Only the first and
            // last pieces are used.
            var strings = System.Text.RegularExpressions.Regex.Split(input, @"\{0\}", System.Text.RegularExpressions.RegexOptions.None, TimeSpan.FromMilliseconds(500));
            var setting = _localizationResourceManager.GetValue(TranslationKeys.Settings);
            return new FormattedString
            {
                Spans =
                {
                    new Span { Text = strings.First() },
                    new Span { Text = setting, TextDecorations = TextDecorations.Underline },
                    new Span { Text = strings.Last() },
                }
            };
        }

        /// <summary>
        /// Runs only from OnPropertyChanged when the selection differs by reference from the stored
        /// location. It logs its own exceptions, because the caller is async void.
        /// </summary>
        private async Task SaveLocationAsync()
        {
            try
            {
                // A non-null selection is handed to InitializeValuesAsync and confirmed with a
                // snackbar. A null selection removes the stored location and shows the removal
                // message instead.
                if (SelectedSuggestion is not null)
                {
                    await _userInfoManager.InitializeValuesAsync(SelectedSuggestion);
                    this.HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.LocationStored));
                }
                else
                {
                    await _userInfoManager.RemovePredefinedLocationAsync();
                    this.HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.LocationRemoved));
                }

                // Fired after either the store or the remove. If either call throws, the catch
                // below skips both the snackbar and this trigger, and only a log entry remains.
                _applicationStateManager.Fire(ApplicationStateTrigger.LocationChanged);
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }
        #endregion
    }
}
