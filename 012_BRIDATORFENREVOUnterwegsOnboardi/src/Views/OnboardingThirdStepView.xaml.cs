/*
 * A view derived from BaseRegionContentView, with its layout declared in compiled XAML.
 */
namespace BRIDATOR.FENREVO.Unterwegs.OnboardingModule.Views
{
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class OnboardingThirdStepView : global::BRIDATOR.FENREVO.Unterwegs.Common.Views.BaseRegionContentView
    {
        public OnboardingThirdStepView()
        {
            // Loads the XAML-declared controls into this view.
            InitializeComponent();
        }
    }
}
