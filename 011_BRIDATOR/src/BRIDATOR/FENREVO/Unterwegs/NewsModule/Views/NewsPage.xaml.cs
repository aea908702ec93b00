/*
 * Code-behind for a XAML page derived from BaseContentPage, with its markup compiled at build
 * time.
 */
using Xamarin.Forms.Xaml;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;

namespace BRIDATOR.FENREVO.Unterwegs.NewsModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsPage : BaseContentPage
    {
        public NewsPage()
        {
            // Builds the controls declared in the paired XAML before they are used.
            InitializeComponent();
        }
    }
}
