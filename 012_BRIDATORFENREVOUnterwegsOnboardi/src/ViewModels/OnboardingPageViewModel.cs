/*
 * Drives a three-step onboarding wizard whose step views are swapped into OnboardingRegion.
 * CurrentStep holds the index 0 to 2, and SetVisibility navigates the region to the matching view
 * and calls the static UpdateTranslations to set the button captions. NextStep advances one step
 * but refuses to leave the second step while no vehicle type is stored in the onboarding settings.
 * On the last step it logs in through the browser and opens the tabbed main page. SkipOnboarding
 * marks onboarding done and opens the same page, first selecting every vehicle type when skipped
 * from the first two steps.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Exceptions;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.OnboardingModule.Constants;
using BRIDATOR.FENREVO.Unterwegs.OnboardingModule.Events;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.OnboardingModule.ViewModels
{
    [Description("Onboarding page")]
    public partial class OnboardingPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Step indices run from 0 to 2; MaxStepsNumber is compared with the current index plus
        /// one, so reaching 3 means the last step's button was pressed.
        /// </summary>
        private const int FirstStepIndex = 0;
        private const int MaxStepsNumber = 3;
        private const int SecondStepIndex = 1;
        private const int ThirdStepIndex = 2;
        private readonly ICiviManager _civiManager;
        private readonly IDeviceSettingsManager _deviceSettingsManager;
        private readonly IDiviManager _diviManager;
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly IPerformanceManager _performanceManager;
        private readonly IPermissions _permissions;
        private readonly IRegionManager _regionManager;
        private readonly ITabbarInformationProvider _tabbarInfoProvider;
        /// <summary>
        /// Kept so that OnDisappearing can remove the handler added in OnAppearing; each appearance
        /// adds a new subscription.
        /// </summary>
        private SubscriptionToken _vehicleChangedToken;
        private int _currentStep;
        private DelegateCommand _nextStep;
        private string _nextStepText;
        private DelegateCommand _skipOnboarding;
        private string _skipOnboardingText;

        public OnboardingPageViewModel(
            ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            ISettings settings,
            IEventAggregator eventAggregator,
            IRegionManager regionManager,
            Unterwegs.Common.Interfaces.Service.IThemeService themeService,
            IPermissions permissions,
            LocalizationResourceManager localizationResourceManager,
            IAccessibilityService accessibilityService,
            IDiviManager diviManager,
            ICiviManager civiManager,
            IPerformanceManager performanceManager,
            ITabbarInformationProvider tabbarInfoProvider,
            IDeviceSettingsManager deviceSettingsManager)
            : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings)
        {
            _regionManager = regionManager;
            _diviManager = diviManager;
            _civiManager = civiManager;
            _performanceManager = performanceManager;
            _permissions = permissions;
            _tabbarInfoProvider = tabbarInfoProvider;
            _deviceSettingsManager = deviceSettingsManager;

            _localizationResourceManager = localizationResourceManager;

            // The field already starts at 0, so this setter returns early without notifications;
            // the first view is shown by the SetVisibility call at the end of the constructor.
            CurrentStep = FirstStepIndex;
            // No canExecute delegate is given; the check for the vehicle step happens inside
            // ExecuteMethod.
            NextStep = new DelegateCommand(ExecuteMethod);

            SkipOnboarding = new DelegateCommand(
                async () =>
                {
                    // Skipping from the first or vehicle step counts as choosing every vehicle
                    // type and an electric vehicle; skipping from the third step keeps the stored
                    // choices.
                    if (IsFirstStepVisible || IsSecondStepVisible)
                    {
                        _settings.Onboarding().HasElectricVehicle = true;
                        _settings.Onboarding().VehicleTypeBusIsSelected = true;
                        _settings.Onboarding().VehicleTypeCamperOver35tIsSelected = true;
                        _settings.Onboarding().VehicleTypeCamperUnder35tIsSelected = true;
                        _settings.Onboarding().VehicleTypeCarIsSelected = true;
                        _settings.Onboarding().VehicleTypeMotorcycleIsSelected = true;
                        _settings.Onboarding().VehicleTypeTruckIsSelected = true;
                    }

                    _settings.Onboarding().OnboardingDone = true;
                    _matomoAnalytics.TrackEvent(MatomoCategory.Navigation, MatomoAction.ButtonClicked, "Skip onboarding");
                    await NavigateToTabbedPageAsync();
                });

            // Assigned to a static property, so it holds the closure of the most recently
            // constructed instance; SetVisibility invokes it, which is why it must be assigned
            // before the SetVisibility call below.
            UpdateTranslations = () =>
            {
                if (IsFirstStepVisible || IsSecondStepVisible)
                {
                    NextStepText = localizationResourceManager.GetValue(TranslationKeys.Next);
                    SkipOnboardingText = localizationResourceManager.GetValue(TranslationKeys.OnboardingSkipIntroduction);

                    return;
                }

                // On the last step the captions switch to login wording; any other index leaves
                // the texts unchanged.
                if (IsThirdStepVisible)
                {
                    NextStepText = localizationResourceManager.GetValue(TranslationKeys.Login);
                    SkipOnboardingText = localizationResourceManager.GetValue(TranslationKeys.OnboardingSkipLogin);
                }
            };

            // Shows the first step view and sets its captions; this relies on UpdateTranslations
            // being assigned already.
            SetVisibility();
        }

        public int CurrentStep
        {
            get { return _currentStep; }
            set
            {
                if (_currentStep == value)
                {
                    return;
                }

                // The visibility flags are computed from CurrentStep, so their change
                // notifications are raised here for the bindings.
                _currentStep = value;
                OnPropertyChanged(nameof(IsFirstStepVisible));
                OnPropertyChanged(nameof(IsSecondStepVisible));
                OnPropertyChanged(nameof(IsThirdStepVisible));
                OnPropertyChanged(nameof(CurrentStep));
            }
        }

        public DelegateCommand NextStep
        {
            get => _nextStep;
            set
            {
                if (Equals(_nextStep, value))
                {
                    return;
                }

                _nextStep = value;
                OnPropertyChanged(nameof(NextStep));
            }
        }

        public string NextStepText
        {
            get => _nextStepText;
            set
            {
                if (string.Equals(_nextStepText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _nextStepText = value;
                OnPropertyChanged(nameof(NextStepText));
            }
        }

        public DelegateCommand SkipOnboarding
        {
            get => _skipOnboarding;
            set
            {
                if (Equals(_skipOnboarding, value))
                {
                    return;
                }

                _skipOnboarding = value;
                OnPropertyChanged(nameof(SkipOnboarding));
            }
        }

        public string SkipOnboardingText
        {
            get => _skipOnboardingText;
            set
            {
                if (string.Equals(_skipOnboardingText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _skipOnboardingText = value;
                OnPropertyChanged(nameof(SkipOnboardingText));
            }
        }

        /// <summary>
        /// Static and internal, so other code in the module can refresh the captions without a
        /// reference to the page model.
        /// </summary>
        internal static Action UpdateTranslations { get; set; }

        /// <summary>
        /// True when any of the six vehicle types is stored as selected; the electric vehicle flag
        /// alone does not count.
        /// </summary>
        private bool HasSelectedAnyVehicle => _settings.Onboarding().VehicleTypeCarIsSelected || _settings.Onboarding().VehicleTypeMotorcycleIsSelected
            || _settings.Onboarding().VehicleTypeTruckIsSelected || _settings.Onboarding().VehicleTypeBusIsSelected
            || _settings.Onboarding().VehicleTypeCamperOver35tIsSelected || _settings.Onboarding().VehicleTypeCamperUnder35tIsSelected;

        private bool IsFirstStepVisible => CurrentStep == FirstStepIndex;

        private bool IsSecondStepVisible => CurrentStep == SecondStepIndex;

        private bool IsThirdStepVisible => CurrentStep == ThirdStepIndex;

        public override void OnAppearing()
        {
            // Stops the splash-screen loading measurement before the base appearing logic runs.
            _performanceManager.Stop(PerformanceMetric.SplashScreenLoading_FX);
            base.OnAppearing();
            // Each vehicle toggle in the second step re-raises CanExecuteChanged on NextStep, so
            // bound controls query it again.
            _vehicleChangedToken = _eventAggregator.GetEvent<VehicleSelectionChangedEvent>().Subscribe(
                () =>
                {
                    NextStep.RaiseCanExecuteChanged();
                });
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            // Removing the handler by its token keeps it from firing while the page is hidden.
            _eventAggregator.GetEvent<VehicleSelectionChangedEvent>().Unsubscribe(_vehicleChangedToken);
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Prism cannot await an async void method, so any failure here, including one from the
            // permission request, is caught and logged rather than left unhandled.
            try
            {
                base.OnNavigatedTo(parameters);

                // Asks for location-when-in-use permission each time the page is navigated to;
                // only the resulting status is logged.
                var status = await _permissions.RequestAsync<Permissions.LocationWhenInUse>();
                _log.Debug("Status of request permission for location: {0}", status);
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }

        private async void ExecuteMethod()
        {
            try
            {
                // While at least one vehicle type is not chosen, leaving the vehicle step is
                // blocked and a snackbar is shown.
                if (IsSecondStepVisible && !HasSelectedAnyVehicle)
                {
                    HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.MissingVehicleSelection));
                    return;
                }

                // Example: on the third step _currentStep is 2, so this is 3 and equals
                // MaxStepsNumber; on steps 0 and 1 it is 1 or 2, and the wizard just advances.
                var currentStepNumber = _currentStep + 1;

                if (currentStepNumber == MaxStepsNumber)
                {
                    // Onboarding is marked done before the logins, so it stays done even if a
                    // login below fails.
                    _settings.Onboarding().OnboardingDone = true;
                    _matomoAnalytics.TrackEvent(MatomoCategory.Navigation, MatomoAction.LoginPerformed, "Onboarding page");

                    await StartActivityIndicator();

                    // The two browser logins run one after the other; if the first throws, the
                    // second login and the navigation are skipped and the catch blocks take over.
                    await _civiManager.LoginThroughBrowserAsync();

                    await _diviManager.LoginThroughBrowserAsync();

                    await NavigateToTabbedPageAsync();
                    return;
                }

                CurrentStep = _currentStep + 1;

                SetVisibility();
            }
            catch (DiViUnavailableException)
            {
                // A DiViUnavailableException from the try block shows the translated DiVi error as
                // a snackbar instead of being logged.
                _eventAggregator.GetEvent<SnackBarMessageEvent>().Publish(new SnackBarMessageEventParams(_localizationResourceManager.GetValue(TranslationKeys.DiviErrorMessage)));
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
            finally
            {
                // Runs on every path, including plain step changes and the early return for a
                // missing vehicle, even where the indicator was never started.
                StopActivityIndicator();
            }
        }

        private async Task NavigateToTabbedPageAsync()
        {
            _deviceSettingsManager.PushNotificationPermissionGranted();

            var navigateUri = new StringBuilder();
            // The leading slash makes Prism navigate absolutely, replacing the onboarding page in
            // the navigation stack.
            navigateUri.Append("/NavigationPage/TabbedMainPage?");
            foreach (var tabName in _tabbarInfoProvider.GetTabNames())
            {
                // Example: tabs Map and Info give
                // /NavigationPage/TabbedMainPage?createTab=Map&createTab=Info& with a trailing
                // ampersand; with no tabs the URI ends in a bare question mark.
                navigateUri.Append("createTab=" + tabName + "&");
            }

            await NavigationService.NavigateAsync(navigateUri.ToString());
        }

        /// <summary>
        /// Shows the view of the current step in the onboarding region and sets the button texts.
        /// </summary>
        private void SetVisibility()
        {
            // Indices 1 and 2 pick their own views; any other value, including 0, falls back to
            // the first step view.
            var stepView = IsSecondStepVisible ? OnboardingNames.SecondStepView
                : IsThirdStepVisible ? OnboardingNames.ThirdStepView
                : OnboardingNames.FirstStepView;
            _regionManager.RequestNavigate(OnboardingNames.OnboardingRegion, stepView, null);
            // Refreshes the button captions to match the step just shown.
            UpdateTranslations();
        }
    }
}
