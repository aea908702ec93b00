using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.OnboardingModule.Views
{
    /// <summary>
    ///  Onboarding first step view 
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingFirstStepView : BaseRegionContentView
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public OnboardingFirstStepView()
        {
            // Builds the XAML tree and assigns LanguagePicker, which the tap handler uses.
            InitializeComponent();
        }

        /// <summary>
        /// Language selection tapped
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void LanguageSelectionFrame_Tapped(object sender, EventArgs e)
        {
            // Focusing the picker opens bridator list, so a tap anywhere on the frame, flag and chevron
            // included, starts language selection.
            LanguagePicker.Focus();
        }
    }
}
