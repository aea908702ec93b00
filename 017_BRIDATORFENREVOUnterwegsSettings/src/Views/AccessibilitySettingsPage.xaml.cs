/*
 * Code-behind for the accessibility settings page, compiled from XAML and derived from
 * BaseSettingsContentPage, with no logic beyond loading its markup.
 */
using BRIDATOR.FENREVO.Unterwegs.Common;
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Buttons;
using BRIDATOR.FENREVO.Unterwegs.SettingsModule.ViewModels;

namespace BRIDATOR.FENREVO.Unterwegs.SettingsModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccessibilitySettingsPage : BaseSettingsContentPage
    {
        public AccessibilitySettingsPage()
        {
            // Builds the controls declared in the matching XAML, so named elements exist only
            // after this call.
            InitializeComponent();
        }
    }
}
