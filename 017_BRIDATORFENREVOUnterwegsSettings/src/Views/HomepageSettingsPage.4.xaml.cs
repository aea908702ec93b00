using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.SettingsModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomepageSettingsPage : BaseSettingsContentPage
    {
    }
}
