using Prism.Ioc;
using Prism.Modularity;
using Xamarin.Forms;
using BRIDATOR.FENREVO.Unterwegs.SettingsModule.Views;

namespace BRIDATOR.FENREVO.Unterwegs.SettingsModule
{
    public class SettingsModule : IModule
    {
        /// <summary>
        /// Left empty because this module only registers pages and has nothing to set up after the
        /// container is built.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
            
        }

        /// <summary>
        /// Each string is the navigation key that callers must pass, and it is matched exactly.
        /// "DataProtectionSettingsPage" keeps bridator Page suffix while the other keys drop it, so
        /// renaming any key breaks navigation to that page.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<LocationPage>("Location");
            containerRegistry.RegisterForNavigation<GeneralSettingsPage>("GeneralSettings");
            containerRegistry.RegisterForNavigation<AccessibilitySettingsPage>("AccessibilitySettings");
            containerRegistry.RegisterForNavigation<DataProtectionSettingsPage>("DataProtectionSettingsPage");
            containerRegistry.RegisterForNavigation<CustomerAccountSettingsPage>("CustomerAccountSettings");
            containerRegistry.RegisterForNavigation<HomepageSettingsPage>("HomepageSettings");
        }
    }
}
