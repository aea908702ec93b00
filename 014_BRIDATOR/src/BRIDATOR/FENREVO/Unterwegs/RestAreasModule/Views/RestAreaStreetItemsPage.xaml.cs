using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.RestAreasModule.Views
{
    /// <summary>
    /// The page for the StreetItems of the Rest Areas
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RestAreaStreetItemsPage : StreetItemsPage
    {
        public RestAreaStreetItemsPage()
            : base()
        {
            // Loads the ItemTemplate resource, whose previews send taps to the BindingContext's
            // ItemTappedCommand.
            InitializeComponent();
        }
    }
}
