/*
 * Code-behind for a XAML data template in the user-account slideshow; the constructor only loads
 * the compiled XAML markup.
 */
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.OnboardingModule.Views.UserAccountSlideshow
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserAccountWebshopTemplate : DataTemplate
    {
        public UserAccountWebshopTemplate()
        {
            InitializeComponent();
        }
    }
}
