using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Themes
{
    public partial class Components : ResourceDictionary
    {
        public Components()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the helper receives the dictionary with bridator XAML
            // entries already loaded.
            StyleHelper.SetupDynamicResources(this);
        }
    }
}
