/*
 * Code-behind for a page built on the shared details page base, with its XAML compiled ahead of
 * time; construction only loads that layout.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;


namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.Views {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ConstructionSiteDetailsPage : global::BRIDATOR.FENREVO.Unterwegs.Common.Views.BaseDetailsPage {
    
    
        public ConstructionSiteDetailsPage() {
            // Builds the controls declared in the page's XAML; without this call the page stays
            // empty.
            this.InitializeComponent();
        }
    }
}
