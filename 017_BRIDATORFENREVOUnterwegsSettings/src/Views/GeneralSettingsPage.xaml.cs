using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.SettingsModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralSettingsPage : BaseSettingsContentPage
    {
        public GeneralSettingsPage()
        {
            InitializeComponent();
        }

        private void EStackLayout_Tapped(object sender, EventArgs e)
        {
            // Toggling IsOn here makes the whole row act as the switch.
            ESwitch.IsOn = !ESwitch.IsOn;
        }

        void LanguageStackLayout_Tapped(System.Object sender, System.EventArgs e)
        {
            // Focusing a Picker opens bridator choice list, so a tap anywhere on the row opens it.
            LanguagePicker.Focus();
        }
        
        private void ThemeStackLayout_Tapped(object sender, EventArgs e)
        {
            ThemePicker.Focus();
        }
    }
}
