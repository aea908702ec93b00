/*
 * Registers one onboarding page for Prism page navigation and three step views for region
 * navigation, each under a fixed string key.
 */
using BRIDATOR.FENREVO.Unterwegs.OnboardingModule.Views;
using Prism.Ioc;
using Prism.Modularity;

namespace BRIDATOR.FENREVO.Unterwegs.OnboardingModule
{
    /// <summary>
    /// Module for Onboarding / Guided Tour
    /// </summary>
    public class OnboardingModule : IModule
    {
        /// <inheritdoc/>
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        /// <inheritdoc/>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Page navigation must ask for "Onboarding"; the type name alone won't resolve here.
            containerRegistry.RegisterForNavigation<OnboardingPage>("Onboarding");
            // Step keys must match exactly in region navigation calls.
            containerRegistry.RegisterForRegionNavigation<OnboardingFirstStepView>("FirstStepView");
            containerRegistry.RegisterForRegionNavigation<OnboardingSecondStepView>("SecondStepView");
            containerRegistry.RegisterForRegionNavigation<OnboardingThirdStepView>("ThirdStepView");
        }
    }
}
