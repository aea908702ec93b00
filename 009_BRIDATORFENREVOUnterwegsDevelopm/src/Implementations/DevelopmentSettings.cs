/*
 * Stores a DevMode flag as a setting through the shared SettingsBase and preferences wrapper, with
 * a default of false. The flag is read and written under its own property name. Any ISettings can
 * reach it through the Development() extension.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.CommonLibraries.Settings.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.DevelopmentModule.Implementations
{
    /// <inheritdoc cref="SettingsBase"/>
    public class DevelopmentSettings : SettingsBase
    {
        public DevelopmentSettings(IPreferencesWrapper wrapper) : base(wrapper)
        {
        }

        public bool DevMode
        {
            // The key is the property name, so renaming DevMode changes which stored value is
            // read.
            get => GetValue<bool>(nameof(DevMode));
            set => SetValue(value, nameof(DevMode));
        }
        /// <summary>
        /// Override of the base default hook; DevMode is the only value it resets.
        /// </summary>
        protected override void ApplyDefaultSettings()
        {
            DevMode = false;
        }

    }

    public static class SettingsExtention
    {
        public static DevelopmentSettings Development(this ISettings settings)
        {
            return Settings.Instance<DevelopmentSettings>();
        }
    }
}
