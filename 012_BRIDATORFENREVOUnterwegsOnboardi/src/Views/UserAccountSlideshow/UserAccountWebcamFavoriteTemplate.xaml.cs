/*
 * Defines a data template whose contents are declared in its paired, compile-time-processed XAML
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.OnboardingModule.Views.UserAccountSlideshow;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UserAccountWebcamFavoriteTemplate : DataTemplate {
    /// <summary>
    /// InitializeComponent applies the markup-defined contents to this template.
    /// </summary>
    public UserAccountWebcamFavoriteTemplate()
        => InitializeComponent();
}
