/*
 * Holds the view models of four settings pages: accessibility, customer account, data protection
 * and general settings. Each property setter raises a change notification only when the value
 * actually changes. In three of the pages, either the setter or an overridden OnPropertyChanged
 * turns that notification into a write to the stored settings, and sometimes into a theme,
 * language or application-state call. A _propertiesInitialisation flag is raised while stored
 * values are loaded into properties, so loading never writes them back or triggers those side
 * effects. The customer account page persists nothing: it rebuilds its CiVi and DiVi login display
 * on each navigation and flips it after a successful login or logout.
 */
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Exceptions;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.SettingsModule.ViewModels
{
    /// <summary>
    /// Reads the high-contrast and alternative-controls choices from the onboarding settings once,
    /// in the constructor. From then on, each change the user makes is persisted through the
    /// OnPropertyChanged override.
    /// </summary>
    [Description("Accessibility settings page")]
    public class AccessibilitySettingsPageViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Fired with AccessibilityChanged once the new button setting has been stored.
        /// </summary>
        private readonly IApplicationStateManager _applicationStateManager;
        private readonly IBrowserProxy _browser;
        /// <summary>
        /// Used by the override to switch the high-contrast theme when the user toggles it.
        /// </summary>
        private readonly IThemeService _themeService;
        /// <summary>
        /// True only while the constructor copies the stored values into the properties. While it
        /// is set, the OnPropertyChanged override returns before its switch, so nothing is saved,
        /// no theme is toggled and no trigger is fired.
        /// </summary>
        private bool _propertiesInitialisation;
        private bool _isAlternativeControls;
        private bool _isHighContrast;
        private DelegateCommand _openAccessibilityDeclarationLink;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="log"></param>
        /// <param name="navigationService"></param>
        /// <param name="eventAggregator"></param>
        /// <param name="settings"></param>
        /// <param name="accessibilityService"></param>
        /// <param name="applicationStateManager"></param>
        /// <param name="browser"></param>
        public AccessibilitySettingsPageViewModel(ILoggerProxy log, INavigationServiceProxy navigationService, IMatomoAnalyticsDecorator matomoAnalytics, IEventAggregator eventAggregator, ISettings settings, IThemeService themeService, IAccessibilityService accessibilityService, IApplicationStateManager applicationStateManager,
            IBrowserProxy browser) : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings)
        {
            _browser = browser;
            _themeService = themeService;
            _applicationStateManager = applicationStateManager;
            // Assigned before the guard is raised, so its notification does reach the override.
            // The switch has no case for this property name, so nothing is stored. The link is
            // fixed and opens in the system preferred browser mode.
            OpenAccessibilityDeclarationLink = new DelegateCommand(async () => await _browser.OpenAsync("https://www.motorway-operator.example/barrierefreiheit-app", BrowserLaunchMode.SystemPreferred));
            // The flag must be raised before these two assignments and cleared after them. Without
            // it, every page construction would write the loaded values straight back, call
            // ToggleHighContrastTheme and fire AccessibilityChanged. The fields start false, so
            // only a stored true actually raises a notification here.
            _propertiesInitialisation = true;
            IsHighContrast = _settings.Onboarding().UseHighContrast;
            IsAlternativeControls = _settings.Onboarding().UseAccessibilityButtons;
            _propertiesInitialisation = false;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Alternative view mode for map search to increase buttons padding
        /// </summary>
        public bool IsAlternativeControls
        {
            get => _isAlternativeControls;
            set
            {
                // Assigning the current value is a no-op, so only a real change reaches the
                // override and the settings.
                if (_isAlternativeControls == value) return;
                _isAlternativeControls = value;
                OnPropertyChanged(nameof(IsAlternativeControls));
            }
        }

        /// <summary>
        /// Choice of a color theme with high contrasts
        /// </summary>
        public bool IsHighContrast
        {
            get => _isHighContrast;
            set
            {
                if (_isHighContrast == value) return;
                _isHighContrast = value;
                OnPropertyChanged(nameof(IsHighContrast));
            }
        }

        /// <summary>
        /// App accessibility statement link
        /// </summary>
        public DelegateCommand OpenAccessibilityDeclarationLink
        {
            get => _openAccessibilityDeclarationLink;
            set
            {
                if (Equals(_openAccessibilityDeclarationLink, value)) return;
                _openAccessibilityDeclarationLink = value;
                OnPropertyChanged(nameof(OpenAccessibilityDeclarationLink));
            }
        }
        #endregion

        #region Change accessibility settings
        /// <summary>
        /// Change access mode settings
        /// </summary>
        /// <param name="propertyName"></param>
        public override void OnPropertyChanged(string propertyName)
        {
            // The base is called before the guard check, so bindings still see values loaded
            // during initialisation even though persistence below is skipped.
            base.OnPropertyChanged(propertyName);

            if (_propertiesInitialisation)
            {
                return;
            }

            // Only the two toggles have side effects; any other property name falls through
            // without touching settings.
            switch (propertyName)
            {
                case nameof(IsAlternativeControls):                    
                    // The setting is stored before the trigger fires, so anything reacting to
                    // AccessibilityChanged already reads the new value.
                    _settings.Onboarding().UseAccessibilityButtons = IsAlternativeControls;                    
                    _applicationStateManager.Fire(ApplicationStateTrigger.AccessibilityChanged);
                    break;

                case nameof(IsHighContrast):
                    // The theme is switched before the choice is persisted. If
                    // ToggleHighContrastTheme throws, the new value is not saved.
                    _themeService.ToggleHighContrastTheme(IsHighContrast);
                    _settings.Onboarding().UseHighContrast = IsHighContrast;
                    break;
            }
        }
        #endregion
    }

    /// <summary>
    /// View model to associated to the <see cref="CustomerAccountSettingsPage"/>
    /// </summary>
    [Description("Customer account settings page")]
    public class CustomerAccountSettingsPageViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Performs the CiVi login and logout. The boolean it returns decides whether the page
        /// flips its displayed state.
        /// </summary>
        private readonly ICiviManager _civiManager;
        private readonly IDiviManager _diviManager;
        /// <summary>
        /// Resolves translation keys for consent texts, button texts, the shop link and the DiVi
        /// error message.
        /// </summary>
        private readonly LocalizationResourceManager _localizationResourceManager;
        /// <summary>
        /// Source of the login states read on each navigation to the page.
        /// </summary>
        private readonly IUserInfoService _userInfoService;
        private DelegateCommand _civiActionCommand;
        private string _civiButtonText;
        private string _civiConsent;
        private string _civiIconSource;
        /// <summary>
        /// Mirrors the last known CiVi state. It decides which manager call the action button makes
        /// and which texts and icon are shown.
        /// </summary>
        private bool _civiLoggedIn;
        private DelegateCommand _diviActionCommand;
        private string _diviButtonText;
        private string _diviConsent;
        private string _diviIconSource;
        /// <summary>
        /// The DiVi counterpart of _civiLoggedIn, with the same role in the DiVi action and
        /// SetDivi.
        /// </summary>
        private bool _diviLoggedIn;
        private DelegateCommand _openFenrevoShopCommand;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="log"></param>
        /// <param name="navigationService"></param>
        /// <param name="localizationResourceManager"></param>
        /// <param name="userInfoService"></param>
        /// <param name="eventAggregator"></param>
        /// <param name="civiManager"></param>
        /// <param name="diviManager"></param>
        /// <param name="accessibilityService"></param>
        /// <param name="browser"></param>
        public CustomerAccountSettingsPageViewModel(
            ILoggerProxy log, INavigationServiceProxy navigationService, IMatomoAnalyticsDecorator matomoAnalytics, IEventAggregator eventAggregator, IThemeService themeService,
            LocalizationResourceManager localizationResourceManager, IUserInfoService userInfoService, ICiviManager civiManager, IDiviManager diviManager, IAccessibilityService accessibilityService, IBrowserProxy browser) 
            : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, null, null)
        {
            // This page has no initialisation guard, because its property changes only drive the
            // display and are never persisted.
            _localizationResourceManager = localizationResourceManager;
            _userInfoService = userInfoService;
            _civiManager = civiManager;
            _diviManager = diviManager;

            // Both handlers are async void methods wrapped in synchronous commands, so Execute
            // returns at the first await. Each handler therefore catches its own exceptions.
            CiviActionCommand = new DelegateCommand(OnCiviActionPerformedAsync);
            DiviActionCommand = new DelegateCommand(OnDiviActionPerformedAsync);
            // The link is looked up inside the lambda, so it is resolved at each tap in whatever
            // language is active then.
            OpenFenrevoShopCommand = new DelegateCommand(async () => await browser.OpenAsync(localizationResourceManager.GetValue(TranslationKeys.CustomerAccountSettingsLink), BrowserLaunchMode.SystemPreferred));
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Command for the CiVi action button
        /// </summary>
        public DelegateCommand CiviActionCommand
        {
            get => _civiActionCommand;
            set
            {
                if (Equals(_civiActionCommand, value)) return;
                _civiActionCommand = value;
                OnPropertyChanged(nameof(CiviActionCommand));
            }
        }

        /// <summary>
        /// Text displayed on the CiVi action button
        /// </summary>
        public string CiviButtonText
        {
            get => _civiButtonText;
            set
            {
                if (string.Equals(_civiButtonText, value, StringComparison.Ordinal)) return;
                _civiButtonText = value;
                OnPropertyChanged(nameof(CiviButtonText));
            }
        }

        /// <summary>
        /// Changeable CiVi consent
        /// </summary>
        public string CiviConsent
        {
            get => _civiConsent;
            set
            {
                if (string.Equals(_civiConsent, value, StringComparison.Ordinal)) return;
                _civiConsent = value;
                OnPropertyChanged(nameof(CiviConsent));
            }
        }

        /// <summary>
        /// Relative URI for Consent icon dependent on consented CiVi login
        /// </summary>
        public string CiviIconSource
        {
            get => _civiIconSource;
            set
            {
                if (string.Equals(_civiIconSource, value, StringComparison.Ordinal)) return;
                _civiIconSource = value;
                OnPropertyChanged(nameof(CiviIconSource));
            }
        }

        /// <summary>
        /// True if login has been consented
        /// </summary>
        public bool CiviLoggedIn
        {
            get => _civiLoggedIn;
            set
            {
                if (_civiLoggedIn == value) return;
                _civiLoggedIn = value;
                OnPropertyChanged(nameof(CiviLoggedIn));
            }
        }

        /// <summary>
        /// Command for the DiVi action button
        /// </summary>
        public DelegateCommand DiviActionCommand
        {
            get => _diviActionCommand;
            set
            {
                if (Equals(_diviActionCommand, value)) return;
                _diviActionCommand = value;
                OnPropertyChanged(nameof(DiviActionCommand));
            }
        }

        /// <summary>
        /// Text displayed on the DiVi action button
        /// </summary>
        public string DiviButtonText
        {
            get => _diviButtonText;
            set
            {
                if (string.Equals(_diviButtonText, value, StringComparison.Ordinal)) return;
                _diviButtonText = value;
                OnPropertyChanged(nameof(DiviButtonText));
            }
        }

        /// <summary>
        /// Changeable DiVi Consent
        /// </summary>
        public string DiviConsent
        {
            get => _diviConsent;
            set
            {
                if (string.Equals(_diviConsent, value, StringComparison.Ordinal)) return;
                _diviConsent = value;
                OnPropertyChanged(nameof(DiviConsent));
            }
        }

        /// <summary>
        /// Relative URI for Consent icon dependent on consented DiVi login
        /// </summary>
        public string DiviIconSource
        {
            get => _diviIconSource;
            set
            {
                if (string.Equals(_diviIconSource, value, StringComparison.Ordinal)) return;
                _diviIconSource = value;
                OnPropertyChanged(nameof(DiviIconSource));
            }
        }

        /// <summary>
        /// True if logged into DIVI
        /// </summary>
        public bool DiviLoggedIn
        {
            get => _diviLoggedIn;
            set
            {
                if (_diviLoggedIn == value) return;
                _diviLoggedIn = value;
                OnPropertyChanged(nameof(DiviLoggedIn));
            }
        }

        /// <summary>
        /// Command to open the FENREVO shop
        /// </summary>
        public DelegateCommand OpenFenrevoShopCommand
        {
            get => _openFenrevoShopCommand;
            set
            {
                if (Equals(_openFenrevoShopCommand, value)) return;
                _openFenrevoShopCommand = value;
                OnPropertyChanged(nameof(OpenFenrevoShopCommand));
            }
        }
        #endregion

        #region View methods
        /// <summary>
        /// Only defers to the base; the login state is refreshed in OnNavigatedTo instead.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Initializes view model with navigation parameters
        /// </summary>
        /// <param name="parameters"></param>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Both states are re-read on every navigation, so a login or logout made elsewhere
            // shows when the page is displayed again. SetCivi and SetDivi also reload the
            // localized texts.
            SetCivi(_userInfoService.IsLoggedToCivi);
            SetDivi(_userInfoService.IsLoggedToDivi);
        }
        #endregion

        #region Form actions
        /// <summary>
        /// For CiVi logins
        /// </summary>
        private async void OnCiviActionPerformedAsync()
        {
            try
            {
                // The analytics event is recorded only for login attempts, before the await, so it
                // is counted even if the login later fails or is abandoned.
                if (!CiviLoggedIn)
                {
                    _matomoAnalytics.TrackEvent(MatomoCategory.Login, MatomoAction.ButtonClicked, "Settings page (CiVi login)"); 
                }

                // Branches on the displayed state. Example: with CiviLoggedIn false,
                // LoginThroughBrowserAsync runs; if it returns true, SetCivi(true) switches to the
                // ConsentYes icon, the consent-given text and the Logout button text.
                var result = CiviLoggedIn ? await _civiManager.LogoutAsync() : await _civiManager.LoginThroughBrowserAsync();

                // The state is flipped only on a true result. A false result leaves all four CiVi
                // properties as they were.
                if (result) SetCivi(!CiviLoggedIn);
            }
            catch (Exception ex)
            {
                // Failures are only logged and the displayed state stays unchanged. Catching here
                // keeps the exception from escaping the async void handler.
                _log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// For DiVi logins
        /// </summary>
        private async void OnDiviActionPerformedAsync()
        {
            try
            {
                if (!DiviLoggedIn)
                {
                    _matomoAnalytics.TrackEvent(MatomoCategory.Login, MatomoAction.ButtonClicked, "Settings page (DiVi login)");
                }

                // Unlike CiVi, the DiVi logout also goes through the browser.
                var result = DiviLoggedIn ? await _diviManager.LogoutThroughBrowserAsync() : await _diviManager.LoginThroughBrowserAsync();

                if (result) SetDivi(!DiviLoggedIn);
            }
            catch (DiViUnavailableException)
            {
                // DiViUnavailableException is shown to the user as a snack bar with a localized
                // message instead of being logged. This catch sits before the general one because
                // C# requires the more specific handler to come first.
                _eventAggregator.GetEvent<SnackBarMessageEvent>().Publish(new SnackBarMessageEventParams(_localizationResourceManager.GetValue(TranslationKeys.DiviErrorMessage), null, null, true));
            }
            catch (Exception ex)
            {
                // Every other failure is only logged, and the DiVi state stays unchanged.
                _log.Error(ex.Message, ex);
            }
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Sets Civi texts and graphics
        /// </summary>
        /// <param name="isLoggedIn"></param>
        private void SetCivi(bool isLoggedIn)
        {
            // All four CiVi properties are derived from the one flag so they cannot disagree. The
            // button text names the next action, so a logged-in state shows the Logout key,
            // matching the logout branch of the handler.
            CiviLoggedIn = isLoggedIn;
            // The icon is chosen by the full name of an embedded SVG resource, not by a file path.
            CiviIconSource = isLoggedIn ? "BRIDATOR.FENREVO.Unterwegs.Common.Resources.ConsentYes.svg" : "BRIDATOR.FENREVO.Unterwegs.Common.Resources.ConsentNo.svg";
            CiviConsent = _localizationResourceManager.GetValue(isLoggedIn ? TranslationKeys.ConsentGiven : TranslationKeys.NoConsentGiven);
            CiviButtonText = _localizationResourceManager.GetValue(isLoggedIn ? TranslationKeys.Logout : TranslationKeys.Login);
        }

        /// <summary>
        /// Sets Divi texts and graphics
        /// </summary>
        /// <param name="isLoggedIn"></param>
        private void SetDivi(bool isLoggedIn)
        {
            // Same derivation as SetCivi, using the same icons and translation keys but writing
            // the DiVi properties.
            DiviLoggedIn = isLoggedIn;
            DiviIconSource = isLoggedIn ? "BRIDATOR.FENREVO.Unterwegs.Common.Resources.ConsentYes.svg" : "BRIDATOR.FENREVO.Unterwegs.Common.Resources.ConsentNo.svg";
            DiviConsent = _localizationResourceManager.GetValue(isLoggedIn ? TranslationKeys.ConsentGiven : TranslationKeys.NoConsentGiven);
            DiviButtonText = _localizationResourceManager.GetValue(isLoggedIn ? TranslationKeys.Logout : TranslationKeys.Login);
        }
        #endregion
    }

    /// <summary>
    /// A single tracking-consent toggle, loaded from and saved to the global settings rather than
    /// the onboarding settings.
    /// </summary>
    [Description("Data protection settings page")]
    class DataProtectionSettingsPageViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// True only during the constructor load, so the stored consent is not written straight
        /// back.
        /// </summary>
        private bool _propertiesInitialisation;
        private bool _isTrackingWanted;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="log"></param>
        /// <param name="navigationService"></param>
        /// <param name="eventAggregator"></param>
        /// <param name="settings"></param>
        /// <param name="accessibilityService"></param>
        public DataProtectionSettingsPageViewModel(ILoggerProxy log, INavigationServiceProxy navigationService, IMatomoAnalyticsDecorator matomoAnalytics, IEventAggregator eventAggregator, ISettings settings, IAccessibilityService accessibilityService, IThemeService themeService)
            : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings)
        {
            // The field defaults to false, so only a stored true changes the value here. Even then
            // the guard stops OnIsTrackingWantedChanged from saving it.
            _propertiesInitialisation = true;
            IsTrackingWanted = _settings.Global().AllowMatomoTracking;
            _propertiesInitialisation = false;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Is tracking wanted
        /// </summary>
        public bool IsTrackingWanted
        {
            get => _isTrackingWanted;
            set
            {
                if (_isTrackingWanted == value) return;
                _isTrackingWanted = value;
                // The hook runs before the notification, so the setting is already saved when
                // bindings and listeners hear of the change.
                OnIsTrackingWantedChanged();
                OnPropertyChanged(nameof(IsTrackingWanted));
            }
        }

        /// <summary>
        /// Writes the current value to the global settings unless the initial load is running. The
        /// setter calls it only after a real change.
        /// </summary>
        public void OnIsTrackingWantedChanged()
        {
            if (_propertiesInitialisation)
            {
                return;
            }
            _settings.Global().AllowMatomoTracking = IsTrackingWanted;
        }
        #endregion
    }

    /// <summary>
    /// Covers electric vehicle, vehicle types, app theme and language. Values are reloaded on each
    /// navigation, and each later change is routed through the OnPropertyChanged override to
    /// settings, the theme service or the language service.
    /// </summary>
    [Description("General settings page")]
    public class GeneralSettingsPageViewModel : ViewModelBase
    {

        #region Fields
        private readonly IApplicationStateManager _applicationStateManager;
        /// <summary>
        /// Supplies the language list, the current language index and the switch to another
        /// language.
        /// </summary>
        private readonly Common.Interfaces.Service.ILanguageService _languageService;
        private readonly IThemeService _themeService;
        /// <summary>
        /// Shared by the constructor, InitThemes and InitVehicleProperties; while it is true, the
        /// override skips persistence and service calls. Each of these clears the flag at its end,
        /// so running one inside another guarded block would lift the guard early.
        /// </summary>
        private bool _propertiesInitialisation;
        private bool _hasElectricVehicle;
        private ObservableCollection<string> _languages;
        /// <summary>
        /// Index into Languages, compared with the language service's current index before any
        /// switch.
        /// </summary>
        private int _selectedLanguage;
        /// <summary>
        /// Starts at -1 so the first InitThemes assignment always differs from the field and raises
        /// a notification, even when the service returns 0.
        /// </summary>
        private int _currentAppTheme = -1;
        private bool _vehicleTypeBus;
        private bool _vehicleTypeCamperOver35t;
        private bool _vehicleTypeCamperUnder35t;
        private bool _vehicleTypeCar;
        private bool _vehicleTypeMotorcycle;
        private bool _vehicleTypeTruck;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="log"></param>
        /// <param name="navigationService"></param>
        /// <param name="eventAggregator"></param>
        /// <param name="settings"></param>
        /// <param name="themeService"></param>
        /// <param name="languageService"></param>
        /// <param name="accessibilityService"></param>
        /// <param name="applicationStateManager"></param>
        public GeneralSettingsPageViewModel(ILoggerProxy log, INavigationServiceProxy navigationService, IMatomoAnalyticsDecorator matomoAnalytics, IEventAggregator eventAggregator, ISettings settings, Common.Interfaces.Service.ILanguageService languageService, IAccessibilityService accessibilityService, IThemeService themeService, IApplicationStateManager applicationStateManager) : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings)
        {
            _languageService = languageService;
            _themeService = themeService;
            _applicationStateManager = applicationStateManager;

            _propertiesInitialisation = true;
            // The field defaults to 0, so this assignment raises a notification, but the guard
            // keeps the override from calling the language service. Later, when OnNavigatedTo
            // assigns the current index, for example 0, it differs from -1 and still notifies the
            // picker.
            SelectedLanguage = -1;
            _propertiesInitialisation = false;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// App themes available for single device
        /// </summary>
        public ObservableCollection<string> AppThemes { get; } = new ObservableCollection<string>();

        /// <summary>
        /// Index of selected app theme 
        /// </summary>
        public int CurrentAppTheme
        {
            get => _currentAppTheme;
            set
            {
                if (_currentAppTheme == value) return;
                _currentAppTheme = value;
                OnPropertyChanged(nameof(CurrentAppTheme));
            }
        }

        /// <summary>
        /// After the initial load, a change is persisted and also fires HasElectricVehicleChanged.
        /// </summary>
        public bool HasElectricVehicle
        {
            get => _hasElectricVehicle;
            set
            {
                if (_hasElectricVehicle == value) return;
                _hasElectricVehicle = value;
                OnPropertyChanged(nameof(HasElectricVehicle));
            }
        }

        /// <summary>
        /// List of app languages available
        /// </summary>
        public ObservableCollection<string> Languages
        {
            get => _languages;
            set
            {
                if (Equals(_languages, value)) return;
                _languages = value;
                OnPropertyChanged(nameof(Languages));
            }
        }

        /// <summary>
        /// Index of selected app language
        /// </summary>
        public int SelectedLanguage
        {
            get => _selectedLanguage;
            set
            {
                if (_selectedLanguage == value) return;
                _selectedLanguage = value;
                OnPropertyChanged(nameof(SelectedLanguage));
            }
        }

        /// <summary>
        /// The six vehicle flags are independent booleans. Nothing here clears one when another is
        /// set, so several types can be selected at the same time.
        /// </summary>
        public bool VehicleTypeBus
        {
            get => _vehicleTypeBus;
            set
            {
                if (_vehicleTypeBus == value) return;
                _vehicleTypeBus = value;
                OnPropertyChanged(nameof(VehicleTypeBus));
            }
        }

        public bool VehicleTypeCamperOver35t
        {
            get => _vehicleTypeCamperOver35t;
            set
            {
                if (_vehicleTypeCamperOver35t == value) return;
                _vehicleTypeCamperOver35t = value;
                OnPropertyChanged(nameof(VehicleTypeCamperOver35t));
            }
        }

        public bool VehicleTypeCamperUnder35t
        {
            get => _vehicleTypeCamperUnder35t;
            set
            {
                if (_vehicleTypeCamperUnder35t == value) return;
                _vehicleTypeCamperUnder35t = value;
                OnPropertyChanged(nameof(VehicleTypeCamperUnder35t));
            }
        }

        public bool VehicleTypeCar
        {
            get => _vehicleTypeCar;
            set
            {
                if (_vehicleTypeCar == value) return;
                _vehicleTypeCar = value;
                OnPropertyChanged(nameof(VehicleTypeCar));
            }
        }

        public bool VehicleTypeMotorcycle
        {
            get => _vehicleTypeMotorcycle;
            set
            {
                if (_vehicleTypeMotorcycle == value) return;
                _vehicleTypeMotorcycle = value;
                OnPropertyChanged(nameof(VehicleTypeMotorcycle));
            }
        }
        public bool VehicleTypeTruck
        {
            get => _vehicleTypeTruck;
            set
            {
                if (_vehicleTypeTruck == value) return;
                _vehicleTypeTruck = value;
                OnPropertyChanged(nameof(VehicleTypeTruck));
            }
        }
        #endregion

        #region View methods
        /// <summary>
        /// Initializes view model with navigation parameters
        /// </summary>
        /// <param name="parameters"></param>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Themes and vehicle values are reloaded under the guard on every navigation, so
            // values changed elsewhere show up without being written back.
            InitThemes();
            InitVehicleProperties();
            // The list is filled before the index is set, so the picker already has bridator items when
            // the selection arrives.
            Languages = new ObservableCollection<string>(_languageService.Languages);
            // Assigned outside any guard, so the override reaches the SelectedLanguage case. The
            // index equals the current language there, so no switch happens.
            SelectedLanguage = _languageService.GetCurrentLanguage();
        }
        #endregion

        #region Change general settings
        public override void OnPropertyChanged(string propertyName)
        {
            // The base runs first so the view is notified even for guarded loads; only the
            // persistence below is skipped.
            base.OnPropertyChanged(propertyName);

            if (_propertiesInitialisation)
            {
                return;
            }

            switch (propertyName)
            {
                case nameof(HasElectricVehicle):
                    // Stored before the trigger fires, so state handlers read the new value.
                    _settings.Onboarding().HasElectricVehicle = HasElectricVehicle;
                    _applicationStateManager.Fire(ApplicationStateTrigger.HasElectricVehicleChanged);
                    break;
                case nameof(VehicleTypeBus):
                    // Vehicle type changes are only persisted; no application-state trigger is
                    // fired for them.
                    _settings.Onboarding().VehicleTypeBusIsSelected = VehicleTypeBus;
                    break;
                case nameof(VehicleTypeCamperOver35t):
                    _settings.Onboarding().VehicleTypeCamperOver35tIsSelected = VehicleTypeCamperOver35t;
                    break;
                case nameof(VehicleTypeCamperUnder35t):
                    _settings.Onboarding().VehicleTypeCamperUnder35tIsSelected = VehicleTypeCamperUnder35t;
                    break;
                case nameof(VehicleTypeCar):
                    _settings.Onboarding().VehicleTypeCarIsSelected = VehicleTypeCar;
                    break;
                case nameof(VehicleTypeMotorcycle):
                    _settings.Onboarding().VehicleTypeMotorcycleIsSelected = VehicleTypeMotorcycle;
                    break;
                case nameof(VehicleTypeTruck):
                    _settings.Onboarding().VehicleTypeTruckIsSelected = VehicleTypeTruck;
                    break;
                case nameof(CurrentAppTheme):
                    // The theme is applied through the theme service by bridator index in AppThemes.
                    _themeService.SetAppTheme(CurrentAppTheme);
                    break;
                case nameof(SelectedLanguage):
                    // The comparison avoids redundant switches, for example when OnNavigatedTo
                    // assigns the index that is already current. The constructor's -1 never gets
                    // here because it is guarded.
                    if (SelectedLanguage != _languageService.GetCurrentLanguage())
                    {
                        _languageService.SetCurrentLanguage(SelectedLanguage);
                        // The theme list and index are read again after the language switch.
                        // InitThemes sets bridator own guard, so loading the index does not reapply the
                        // theme.
                        InitThemes();
                    }
                    break;
            }
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Initializes theme related properties of view model
        /// </summary>
        private void InitThemes()
        {
            // The guard keeps the CurrentAppTheme assignment below from calling SetAppTheme. When
            // InitThemes runs from the language case, the flag was already false, so clearing it
            // at the end restores the state it had before.
            _propertiesInitialisation = true;
            // The collection is refilled in place, so the view keeps bridator binding to the same
            // instance.
            AppThemes.Init(_themeService.GetAllAppThemes());
            // Read after the list is refilled so the index refers to the new items. Example: if
            // the service returns 2, the picker selects the third entry of AppThemes.
            CurrentAppTheme = _themeService.GetCurrentAppTheme();
            _propertiesInitialisation = false;
        }

        /// <summary>
        /// Initializes vehicle related properties of view model
        /// </summary>
        private void InitVehicleProperties()
        {
            // Each assignment that changes a value raises a notification for the view. The guard
            // stops both the write-back to onboarding settings and the HasElectricVehicleChanged
            // trigger.
            _propertiesInitialisation = true;
            HasElectricVehicle = _settings.Onboarding().HasElectricVehicle;
            VehicleTypeBus = _settings.Onboarding().VehicleTypeBusIsSelected;
            VehicleTypeCamperOver35t = _settings.Onboarding().VehicleTypeCamperOver35tIsSelected;
            VehicleTypeCamperUnder35t = _settings.Onboarding().VehicleTypeCamperUnder35tIsSelected;
            VehicleTypeCar = _settings.Onboarding().VehicleTypeCarIsSelected;
            VehicleTypeMotorcycle = _settings.Onboarding().VehicleTypeMotorcycleIsSelected;
            VehicleTypeTruck = _settings.Onboarding().VehicleTypeTruckIsSelected;
            // Cleared only after all seven values are loaded; from here on, user changes are
            // persisted again.
            _propertiesInitialisation = false;
        }
        #endregion
    }
}
