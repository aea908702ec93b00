/*
 * String keys for the onboarding region and its three step views, which
 * OnboardingPageViewModel.SetVisibility passes to the region manager.
 */
namespace BRIDATOR.FENREVO.Unterwegs.OnboardingModule.Constants
{
    public static class OnboardingNames
    {
        public const string FirstStepView = "FirstStepView";
        public const string OnboardingRegion = "OnboardingRegion";
        public const string SecondStepView = "SecondStepView";
        public const string ThirdStepView = "ThirdStepView";
    }
}
