/*
 * Resource dictionary whose XAML markup is compiled at build time and loaded on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Colors : ResourceDictionary
    {
        public Colors()
        {
            // Without this call, the entries declared in the paired XAML never reach the
            // dictionary.
            InitializeComponent();
        }
    }
}
