/*
 * Code-behind for the onboarding second-step view, whose XAML is compiled at build time.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.OnboardingModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingSecondStepView : BaseRegionContentView
    {
        public OnboardingSecondStepView()
        {
            // Builds the controls declared in the paired XAML; without it the view shows nothing.
            InitializeComponent();
        }
    }
}
