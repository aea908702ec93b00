/*
 * Adds an Onboarding() accessor to ISettings that ignores its receiver and returns whatever
 * Settings.Instance<OnboardingSettings>() yields.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.OnboardingModule.Implementations
{
    public static class SettingsExtention
    {
        public static OnboardingSettings Onboarding(this ISettings settings)
        {
            return Settings.Instance<OnboardingSettings>();
        }
    }
}
