/*
 * Code-behind for a page whose layout comes from compiled XAML; the constructor only loads that
 * markup.
 */
using BRIDATOR.FENREVO.Unterwegs.WebCamModule.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.WebCamModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebCamCarouselPage
    {
        #region Constructor
        public WebCamCarouselPage()
        {
            // Creates the controls declared in the XAML, so named elements are null until this
            // call returns.
            InitializeComponent();
        }
        #endregion
    }
}
