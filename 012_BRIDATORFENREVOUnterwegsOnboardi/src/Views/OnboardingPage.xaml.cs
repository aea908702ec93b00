using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.OnboardingModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingPage : BaseContentPage
    {
        public OnboardingPage()
        {
            this.InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Set Top Padding
            Padding = new Thickness(0, SaveAreaInsets.Top, 0, 0);
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            // Move screen reader focus to the step region so the new step is read from bridator start.
            _onboardingRegions.SetSemanticFocus();
            // Jump to the top without animation so each step starts at bridator beginning.
            _contentScrollView.ScrollToAsync(0, 0, false);
        }
    }
}
