/*
 * Page whose hardware back button first runs the view model's SaveHomeBlocksCommand, then
 * continues with the base back handling.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.SettingsModule.ViewModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.SettingsModule.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class HomepageSettingsPage : BaseSettingsContentPage
{
    public HomepageSettingsPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Executes the save command with a null parameter before the page handles back navigation.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        (BindingContext as HomepageSettingsViewModel).SaveHomeBlocksCommand.Execute(null);
        // Returning the base result keeps the default back behaviour after the save.
        return base.OnBackButtonPressed();
    }
}
