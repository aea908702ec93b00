/*
 * Code-behind for a Xamarin.Forms page that derives from BaseContentPage and adds no logic beyond
 * loading its XAML layout.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;
using BRIDATOR.FENREVO.Unterwegs.Common.Themes;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Prism.Regions;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class StreetItemsPage : BaseContentPage {

        public StreetItemsPage() {
            // InitializeComponent builds the elements declared in the page's XAML, so any later
            // constructor code that uses those named elements must come after this call.
            InitializeComponent();
        }
    }
}
