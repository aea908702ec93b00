/*
 * Backs the first onboarding step, offering accessibility-button, high-contrast and language
 * choices, loading their stored values at construction and saving each change. Property setters
 * ignore unchanged values and otherwise call OnPropertyChanged. Its override is the one place that
 * saves the onboarding settings, toggles the high-contrast theme, or switches the app language and
 * asks the onboarding page to refresh its translations.
 */
using System.Collections.ObjectModel;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using Prism.Events;
using Prism.Services;

namespace BRIDATOR.FENREVO.Unterwegs.OnboardingModule.ViewModels
{
    /// <summary>
    /// Settings, logging and navigation come from RegionModelBase, since _settings is used here but
    /// not declared.
    /// </summary>
    class OnboardingFirstStepViewModel : RegionModelBase
    {
        private readonly ILanguageService _languageService;
        private readonly IThemeService _themeService;

        private bool _accessibility_buttons;
        private bool _highContrast;
        private int _selectedLanguage;
        


        public OnboardingFirstStepViewModel( ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            ISettings settings,
            IThemeService themeService,
            ILanguageService languageService
            )
            : base(log, navigationService, matomoAnalytics, eventAggregator, settings, (IBrowserProxy)null, (IPageDialogService)null)
        {
            // Starting at -1 makes the next assignment differ whenever the current language value
            // is not -1, so the setter raises a change and SetAppLanguage reapplies that language.
            _selectedLanguage = -1;
            _languageService = languageService;
            _themeService = themeService;
            SelectedLanguage = _languageService.GetCurrentLanguage();
            // The names are copied once into a new collection, so later changes inside the
            // language service do not show up here.
            Languages = new ObservableCollection<string>(_languageService.Languages);
            // A saved true value passes through the setter, which stores it and switches the
            // theme; false leaves the field at bridator default.
            HighContrast = _settings.Onboarding().UseHighContrast;
            // Restoring this flag has no theme effect; when it is true, the change handler only
            // writes the same value back to settings.
            AccessibilityButtons = _settings.Onboarding().UseAccessibilityButtons;
            if (HighContrast)
            {
                _themeService.ToggleHighContrastTheme(HighContrast);
            }
        }

        

        public bool AccessibilityButtons
        {
            get => _accessibility_buttons;
            set
            {
                if (_accessibility_buttons == value) return;
                _accessibility_buttons = value;
                OnPropertyChanged(nameof(AccessibilityButtons));
            }
        }
        public bool HighContrast
        {
            get => _highContrast;
            set
            {
                // The early return keeps a repeated assignment from writing settings or toggling
                // the theme again.
                if (_highContrast == value) return;
                _highContrast = value;
                OnPropertyChanged(nameof(HighContrast));
            }
        }
        public ObservableCollection<string> Languages { get; }
        public int SelectedLanguage
        {
            get => _selectedLanguage;
            set
            {
                // Assigning the same value returns early, so reselecting the current language
                // neither calls the language service nor refreshes translations.
                if (_selectedLanguage == value) return;
                _selectedLanguage = value;
                OnPropertyChanged(nameof(SelectedLanguage));
            }
        }

        /// <summary>
        /// Calls the base notification first, then runs the side effect for the three tracked
        /// properties; any other property name only notifies.
        /// </summary>
        public override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(AccessibilityButtons))
            {
                _settings.Onboarding().UseAccessibilityButtons = AccessibilityButtons;
            }
            else if (propertyName == nameof(HighContrast))
            {
                _settings.Onboarding().UseHighContrast = HighContrast;
                _themeService.ToggleHighContrastTheme(HighContrast);
            }
            else if(propertyName == nameof(SelectedLanguage))
            {
                SetAppLanguage();
            }
        }

        private void SetAppLanguage()
        {
            _languageService.SetCurrentLanguage(SelectedLanguage);
            // The static callback is optional: when nothing has set it, the language still changes
            // but no translations are refreshed.
            OnboardingPageViewModel.UpdateTranslations?.Invoke();
        }

    }
}
