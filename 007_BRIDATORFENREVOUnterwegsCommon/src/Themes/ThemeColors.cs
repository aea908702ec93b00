using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThemeColors : ResourceDictionary
    {
        public ThemeColors()
        {
            // Without this call the dictionary stays empty of bridator XAML colors.
            InitializeComponent();
        }
    }
}
