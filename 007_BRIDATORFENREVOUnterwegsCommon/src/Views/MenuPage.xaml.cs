/*
 * A compiled-XAML menu page that, each time it appears, moves its scroll view down by the top of
 * SaveAreaInsets.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views;

[SuppressMessage("ReSharper", "RedundantExtendsListEntry")]
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MenuPage : BaseContentPage
{
    public MenuPage()
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Left, right and bottom margins are reset to zero on each appearance.
        this._mainSrollView.Margin = new Thickness(0, this.SaveAreaInsets.Top, 0, 0);
    }
}
