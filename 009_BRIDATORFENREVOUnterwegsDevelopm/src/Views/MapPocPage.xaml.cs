/*
 * Map page that recentres its map control each time a non-null binding context is assigned, using
 * the view model's latitude and longitude with a one-mile radius.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.DevelopmentModule.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DevelopmentModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapPocPage : BaseContentPage
    {
        public MapPocPage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Clearing the binding context also raises this callback, so the map is left as it is
            // then.
            if (BindingContext != null)
            {
                var viewModel = BindingContext as MapPocPageViewModel;
                // The radius is measured from the centre, so the visible region spans about two
                // miles across.
                _map.MoveToRegion(MapSpan.FromCenterAndRadius(
                    new Position(viewModel.Location.Latitude,
                    viewModel.Location.Longitude),
                    Distance.FromMiles(1.0)));
            }
        }
    }
}
