using BRIDATOR.FENREVO.CommonLibraries.Settings;
using BRIDATOR.FENREVO.CommonLibraries.Settings.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <summary>
    /// OnboardingSettings
    /// </summary>
    /// <seealso cref="BRIDATOR.FENREVO.CommonLibraries.Settings.SettingsBase" />
    public class OnboardingSettings : SettingsBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OnboardingSettings"/> class.
        /// </summary>
        /// <param name="wrapper">The wrapper.</param>
        public OnboardingSettings(IPreferencesWrapper wrapper) : base(wrapper)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether [has electric vehicle].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [has electric vehicle]; otherwise, <c>false</c>.
        /// </value>
        public bool HasElectricVehicle
        {
            // Every property uses bridator own name as the storage key, so renaming a property orphans
            // the value already stored on the device.
            get => GetValue<bool>(nameof(HasElectricVehicle));
            set => SetValue(value, nameof(HasElectricVehicle));
        }

        /// <summary>
        /// Gets or sets a value indicating whether [onboarding done].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [onboarding done]; otherwise, <c>false</c>.
        /// </value>
        public bool OnboardingDone
        {
            // This flag is stored with a false default but is not in the tracked list in
            // OnSettingChanged, so finishing onboarding is not reported as a setting change.
            get => GetValue<bool>(nameof(OnboardingDone));
            set => SetValue(value, nameof(OnboardingDone));
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use accessibility buttons].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use accessibility buttons]; otherwise, <c>false</c>.
        /// </value>
        public bool UseAccessibilityButtons
        {
            get => GetValue<bool>(nameof(UseAccessibilityButtons));
            set => SetValue(value, nameof(UseAccessibilityButtons));
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use high contrast].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use high contrast]; otherwise, <c>false</c>.
        /// </value>
        public bool UseHighContrast
        {
            get => GetValue<bool>(nameof(UseHighContrast));
            set => SetValue(value, nameof(UseHighContrast));
        }
        /// <summary>
        /// Indicates whether Bus is selected as vehicle type on onboarding or not
        /// </summary>
        public bool VehicleTypeBusIsSelected
        {
            // The vehicle types are independent flags, and nothing here stops several of them from
            // being selected at once.
            get => GetValue<bool>(nameof(VehicleTypeBusIsSelected));
            set => SetValue(value, nameof(VehicleTypeBusIsSelected));
        }
        /// <summary>
        /// Indicates whether Camper is selected as vehicle type on onboarding or not
        /// </summary>
        public bool VehicleTypeCamperOver35tIsSelected
        {
            get => GetValue<bool>(nameof(VehicleTypeCamperOver35tIsSelected));
            set => SetValue(value, nameof(VehicleTypeCamperOver35tIsSelected));
        }
        /// <summary>
        /// Indicates whether Camper 3.5 is selected as vehicle type on onboarding or not
        /// </summary>
        public bool VehicleTypeCamperUnder35tIsSelected
        {
            get => GetValue<bool>(nameof(VehicleTypeCamperUnder35tIsSelected));
            set => SetValue(value, nameof(VehicleTypeCamperUnder35tIsSelected));
        }
        /// <summary>
        /// Indicates whether Car is selected as vehicle type on onboarding or not
        /// </summary>
        public bool VehicleTypeCarIsSelected
        {
            get => GetValue<bool>(nameof(VehicleTypeCarIsSelected));
            set => SetValue(value, nameof(VehicleTypeCarIsSelected));
        }
        /// <summary>
        /// Indicates whether Motorcycle is selected as vehicle type on onboarding or not
        /// </summary>
        public bool VehicleTypeMotorcycleIsSelected
        {
            get => GetValue<bool>(nameof(VehicleTypeMotorcycleIsSelected));
            set => SetValue(value, nameof(VehicleTypeMotorcycleIsSelected));
        }
        /// <summary>
        /// Indicates whether Truck is selected as vehicle type on onboarding or not
        /// </summary>
        public bool VehicleTypeTruckIsSelected
        {
            get => GetValue<bool>(nameof(VehicleTypeTruckIsSelected));
            set => SetValue(value, nameof(VehicleTypeTruckIsSelected));
        }

        /// <inheritdoc />
        protected override void ApplyDefaultSettings()
        {
            // Every key here must match a property name, because the getters and setters read and
            // write through the same nameof keys.
            SetDefaultValue(nameof(UseHighContrast), false);
            SetDefaultValue(nameof(UseAccessibilityButtons), false);
            SetDefaultValue(nameof(OnboardingDone), false);
            SetDefaultValue(nameof(HasElectricVehicle), false);
            SetDefaultValue(nameof(VehicleTypeCarIsSelected), false);
            SetDefaultValue(nameof(VehicleTypeMotorcycleIsSelected), false);
            SetDefaultValue(nameof(VehicleTypeCamperUnder35tIsSelected), false);
            SetDefaultValue(nameof(VehicleTypeTruckIsSelected), false);
            SetDefaultValue(nameof(VehicleTypeBusIsSelected), false);
            SetDefaultValue(nameof(VehicleTypeCamperOver35tIsSelected), false);
        }

        /// <inheritdoc />
        protected override void OnSettingChanged(string settingKey, object settingValue)
        {
            // The base handling runs first, so base behaviour on a change does not depend on
            // whether the key is tracked.
            base.OnSettingChanged(settingKey, settingValue);

            // Only these keys are tracked. A new preference that should be reported must be added
            // here as well as to ApplyDefaultSettings.
            if (settingKey == nameof(UseHighContrast) ||
                settingKey == nameof(UseAccessibilityButtons) ||
                settingKey == nameof(HasElectricVehicle) ||
                settingKey == nameof(VehicleTypeCarIsSelected) ||
                settingKey == nameof(VehicleTypeMotorcycleIsSelected) ||
                settingKey == nameof(VehicleTypeCamperUnder35tIsSelected) ||
                settingKey == nameof(VehicleTypeTruckIsSelected) ||
                settingKey == nameof(VehicleTypeBusIsSelected) ||
                settingKey == nameof(VehicleTypeCamperOver35tIsSelected))
            {
                TrackSettingChange(settingKey, settingValue);
            }
        }
    }
}
