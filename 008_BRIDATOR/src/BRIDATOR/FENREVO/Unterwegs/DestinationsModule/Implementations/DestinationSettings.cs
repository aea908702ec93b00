using BRIDATOR.FENREVO.CommonLibraries.Settings.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;

namespace BRIDATOR.FENREVO.Unterwegs.DestinationsModule.Implementations
{
    /// <summary>
    /// Provides the settings for the Destinations module
    /// </summary>
    public class DestinationSettings : SettingsBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DestinationSettings"/> class.
        /// </summary>
        /// <param name="wrapper">Der Settings-Wrapper</param>
        public DestinationSettings(IPreferencesWrapper wrapper) : base(wrapper) { }

        /// <summary>
        /// Applies the default settings.
        /// </summary>
        protected override void ApplyDefaultSettings()
        {
        }
    }

    /// <summary>
    /// Lets callers reach these settings as an extension on the shared settings interface, so the
    /// module adds bridator own settings without changing that interface.
    /// </summary>
    public static class SettingsExtension
    {
        /// <summary>
        /// The settings argument is ignored; the instance always comes from Settings.Instance, so
        /// the result does not depend on which settings object is passed.
        /// </summary>
        public static DestinationSettings Destination(this Common.Interfaces.ISettings settings) => Settings.Instance<DestinationSettings>();
    }
}
