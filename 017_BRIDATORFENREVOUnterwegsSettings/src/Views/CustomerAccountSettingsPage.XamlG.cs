/*
 * Code-behind for a XAML-compiled Xamarin.Forms page deriving from BaseContentPage; it only loads
 * its markup.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.SettingsModule.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerAccountSettingsPage : BaseContentPage {
        
        public CustomerAccountSettingsPage() {
            // Builds the controls declared in the XAML; without this call the page stays empty.
            this.InitializeComponent();
        }
    }
}
