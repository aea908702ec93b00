using BRIDATOR.FENREVO.Unterwegs.SettingsModule.ViewModels;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.SettingsModule.Views
{
    /// <summary>
    /// Shows the settings page for the user to be able to reorder the Homepage items
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomepageSettingsPage : BaseSettingsContentPage
    {
    }
}
