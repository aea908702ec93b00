using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThemeColors : Xamarin.Forms.ResourceDictionary
    {
    }
}
