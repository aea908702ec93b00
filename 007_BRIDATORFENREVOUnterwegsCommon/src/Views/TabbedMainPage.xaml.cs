using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views
{
    /// <summary>
    /// The app's main page: one tab per name the navigation passes with "createTab", the icons
    /// bound from the view model.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabbedMainPage : CustomTabbedPage
    {
        /// <summary>
        /// Loads the page.
        /// </summary>
        public TabbedMainPage()
        {
            InitializeComponent();
        }
    }
}
