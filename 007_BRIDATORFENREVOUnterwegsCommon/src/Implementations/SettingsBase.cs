using BRIDATOR.FENREVO.CommonLibraries.Settings.Implementations;
using BRIDATOR.FENREVO.CommonLibraries.Settings.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using Prism.Ioc;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <summary>
    /// A settings group of the app: a settings group of the settings library that can report
    /// changed values to the analytics.
    /// </summary>
    public abstract class SettingsBase : ApplicationSettingsGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsBase"/> class.
        /// </summary>
        protected SettingsBase(IPreferencesWrapper wrapper) : base(wrapper)
        {
        }

        /// <summary>
        /// Reports a changed setting as a Matomo "Settings / Value changed" event named after the
        /// key and the new value.
        /// </summary>
        protected void TrackSettingChange(string key, object value)
        {
            ContainerLocator.Container.Resolve<IMatomoAnalyticsDecorator>()
                .TrackEvent(MatomoCategory.Settings, MatomoAction.ValueChanged, $"{key}: {value}");
        }
    }
}
