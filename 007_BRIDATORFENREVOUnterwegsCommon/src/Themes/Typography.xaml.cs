/*
 * Code-behind for a Xamarin.Forms resource dictionary whose paired XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Typography : ResourceDictionary
    {
        public Typography()
        {
            // Fills this dictionary from the paired XAML; without this call it stays empty.
            InitializeComponent();
        }
    }
}
