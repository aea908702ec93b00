/*
 * Code-behind for a BaseContentPage whose XAML is compiled at build time; the constructor only
 * loads that layout.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DevelopmentModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogReaderPage : BaseContentPage
    {
        public LogReaderPage()
        {
            InitializeComponent();
        }
        
    }
}
