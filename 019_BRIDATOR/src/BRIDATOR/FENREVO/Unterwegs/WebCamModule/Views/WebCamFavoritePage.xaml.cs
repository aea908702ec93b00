/*
 * Code-behind for a compiled XAML view derived from BaseRegionContentView, whose constructor only
 * loads its markup.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.WebCamModule.Controls;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.WebCamModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebCamFavoritePage : BaseRegionContentView
    {
        public WebCamFavoritePage()
        {
            // Builds the elements declared in the paired XAML, so named controls stay null until
            // this call has run.
            InitializeComponent();
        }
    }
}
