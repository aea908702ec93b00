/*
 * Resource dictionary whose entries are loaded from its paired XAML by InitializeComponent in the
 * constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Themes
{
    public partial class ComponentColors : ResourceDictionary
    {
        public ComponentColors()
        {
            InitializeComponent();
        }
    }
}
