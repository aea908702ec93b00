using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrafficCloseByView : BaseRegionContentView {
        public TrafficCloseByView() {
            // Creates the map from XAML; bridator bindings resolve against BindingContext.
            InitializeComponent();
        }
    }
}
