/*
 * Backs the vehicle selection step shown in the onboarding region. Its constructor resets the
 * seven onboarding flags in the settings to false, matching the false backing fields. The
 * OnPropertyChanged override mirrors each toggled property back into those settings. Construction
 * and every vehicle type change publish VehicleSelectionChangedEvent, so the onboarding page
 * re-raises its NextStep command state; the electric vehicle switch is stored but publishes
 * nothing.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.OnboardingModule.Events;
using Prism.Events;
using Xamarin.CommunityToolkit.Helpers;

namespace BRIDATOR.FENREVO.Unterwegs.OnboardingModule.ViewModels
{
    internal class OnboardingSecondStepViewModel : RegionModelBase
    {
        private string _electricSwitchText;
        private bool _hasElectricVehicle;
        private bool _vehicleTypeBus;
        private bool _vehicleTypeCamperOver35t;
        private bool _vehicleTypeCamperUnder35t;
        private bool _vehicleTypeCar;
        private bool _vehicleTypeMotorcycle;
        private bool _vehicleTypeTruck;

        public OnboardingSecondStepViewModel(
           ILoggerProxy log,
           INavigationServiceProxy navigationService,
           IMatomoAnalyticsDecorator matomoAnalytics,
           IEventAggregator eventAggregator,
           LocalizationResourceManager localizationResourceManager,
           ISettings settings)
            : base(log, navigationService, matomoAnalytics, eventAggregator, settings)
        {
            // Each new instance discards choices from earlier visits, so the settings agree with
            // the false backing fields and the first toggle to true passes the equality guard.
            settings.Onboarding().HasElectricVehicle = false;
            settings.Onboarding().VehicleTypeBusIsSelected = false;
            settings.Onboarding().VehicleTypeCamperOver35tIsSelected = false;
            settings.Onboarding().VehicleTypeCamperUnder35tIsSelected = false;
            settings.Onboarding().VehicleTypeCarIsSelected = false;
            settings.Onboarding().VehicleTypeMotorcycleIsSelected = false;
            settings.Onboarding().VehicleTypeTruckIsSelected = false;

            // Tells the onboarding page that the selection is now empty; the page only receives
            // this while subscribed, between its OnAppearing and OnDisappearing.
            PublishVehicleSelectionCheckEvent();

            // Joins the translated title and description with a semicolon and a space, giving
            // "Title; Description".
            ElectricSwitchText = $"{localizationResourceManager.GetValue(TranslationKeys.OnboardingElectricVehicle)}; {localizationResourceManager.GetValue(TranslationKeys.OnboardingElectricVehicleDescription)}";
        }

        public string ElectricSwitchText
        {
            get => _electricSwitchText;
            set
            {
                if (string.Equals(_electricSwitchText, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                _electricSwitchText = value;
                OnPropertyChanged(nameof(ElectricSwitchText));
            }
        }

        public bool HasElectricVehicle
        {
            get => _hasElectricVehicle;
            set
            {
                // Equal values return early here and in the other setters, so a repeated value
                // triggers neither OnPropertyChanged nor the settings write.
                if (_hasElectricVehicle == value)
                {
                    return;
                }

                _hasElectricVehicle = value;
                OnPropertyChanged(nameof(HasElectricVehicle));
            }
        }

        public bool VehicleTypeBus
        {
            get => _vehicleTypeBus;
            set
            {
                if (_vehicleTypeBus == value)
                {
                    return;
                }

                _vehicleTypeBus = value;
                OnPropertyChanged(nameof(VehicleTypeBus));
            }
        }

        public bool VehicleTypeCamperOver35t
        {
            get => _vehicleTypeCamperOver35t;
            set
            {
                if (_vehicleTypeCamperOver35t == value)
                {
                    return;
                }

                _vehicleTypeCamperOver35t = value;
                OnPropertyChanged(nameof(VehicleTypeCamperOver35t));
            }
        }

        public bool VehicleTypeCamperUnder35t
        {
            get => _vehicleTypeCamperUnder35t;
            set
            {
                if (_vehicleTypeCamperUnder35t == value)
                {
                    return;
                }

                _vehicleTypeCamperUnder35t = value;
                OnPropertyChanged(nameof(VehicleTypeCamperUnder35t));
            }
        }

        public bool VehicleTypeCar
        {
            get => _vehicleTypeCar;
            set
            {
                if (_vehicleTypeCar == value)
                {
                    return;
                }

                _vehicleTypeCar = value;
                OnPropertyChanged(nameof(VehicleTypeCar));
            }
        }

        public bool VehicleTypeMotorcycle
        {
            get => _vehicleTypeMotorcycle;
            set
            {
                if (_vehicleTypeMotorcycle == value)
                {
                    return;
                }

                _vehicleTypeMotorcycle = value;
                OnPropertyChanged(nameof(VehicleTypeMotorcycle));
            }
        }

        public bool VehicleTypeTruck
        {
            get => _vehicleTypeTruck;
            set
            {
                if (_vehicleTypeTruck == value)
                {
                    return;
                }

                _vehicleTypeTruck = value;
                OnPropertyChanged(nameof(VehicleTypeTruck));
            }
        }

        public override void OnPropertyChanged(string propertyName)
        {
            // The base notification runs first, so bindings update before the settings write and
            // the event.
            base.OnPropertyChanged(propertyName);
            switch (propertyName)
            {
                // The electric flag is saved but publishes no event, since the page's
                // HasSelectedAnyVehicle ignores it.
                case nameof(HasElectricVehicle):
                    _settings.Onboarding().HasElectricVehicle = HasElectricVehicle;
                    break;
                // Each vehicle type is saved to its IsSelected setting and only then announced, so
                // the page's check reads the value just written.
                case nameof(VehicleTypeBus):
                    _settings.Onboarding().VehicleTypeBusIsSelected = VehicleTypeBus;
                    PublishVehicleSelectionCheckEvent();
                    break;
                case nameof(VehicleTypeCamperOver35t):
                    _settings.Onboarding().VehicleTypeCamperOver35tIsSelected = VehicleTypeCamperOver35t;
                    PublishVehicleSelectionCheckEvent();
                    break;
                case nameof(VehicleTypeCamperUnder35t):
                    _settings.Onboarding().VehicleTypeCamperUnder35tIsSelected = VehicleTypeCamperUnder35t;
                    PublishVehicleSelectionCheckEvent();
                    break;
                case nameof(VehicleTypeCar):
                    _settings.Onboarding().VehicleTypeCarIsSelected = VehicleTypeCar;
                    PublishVehicleSelectionCheckEvent();
                    break;
                case nameof(VehicleTypeMotorcycle):
                    _settings.Onboarding().VehicleTypeMotorcycleIsSelected = VehicleTypeMotorcycle;
                    PublishVehicleSelectionCheckEvent();
                    break;
                case nameof(VehicleTypeTruck):
                    _settings.Onboarding().VehicleTypeTruckIsSelected = VehicleTypeTruck;
                    PublishVehicleSelectionCheckEvent();
                    break;
            }
        }

        /// <summary>
        /// The constructor and each vehicle case share this one publish path; the event carries no
        /// payload, so listeners must read the settings.
        /// </summary>
        public void PublishVehicleSelectionCheckEvent()
        {
            _eventAggregator.GetEvent<VehicleSelectionChangedEvent>().Publish();
        }
    }
}
