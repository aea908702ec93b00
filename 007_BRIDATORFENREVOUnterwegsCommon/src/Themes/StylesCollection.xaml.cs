using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Themes
{
    public partial class StylesCollection : ResourceDictionary
    {
        public StylesCollection()
        {
            InitializeComponent();
            // Must follow InitializeComponent; before it, this dictionary holds none of bridator XAML
            // entries.
            StyleHelper.SetupDynamicResources(this);
        }
    }
}
