using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Services;
using BRIDATOR.FENREVO.Unterwegs.Common.Services.TolerantSerialization;
using BRIDATOR.FENREVO.Unterwegs.Common.Themes;
using BRIDATOR.FENREVO.Unterwegs.Common.Themes.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.Constants;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.Models;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RouteInformationDetailsPage : BaseContentPage
    {
        public RouteInformationDetailsPage()
        {
            InitializeComponent();
        }

        private DataTemplate CreateParkingInfoTemplate()
        {
            return new DataTemplate(() =>
            {
                var container = new StackLayout
                {
                    Margin = new Thickness(0d),
                    HorizontalOptions = LayoutOptions.Center,
                    Spacing = 5d,
                    VerticalOptions = LayoutOptions.Center
                };

                object surfaceValue;
                // Page resources are checked first and application resources are the fallback; if
                // neither holds the key, the indexer throws.
                if (Resources == null || !Resources.TryGetValue("SurfacesSurface", out surfaceValue))
                {
                    surfaceValue = Application.Current.Resources["SurfacesSurface"];
                }

                // The resource must be a ThemeColor, or the cast throws when a row is built.
                var themeColorBinding = new ThemeColorBindingExtension { ThemeColor = (ThemeColor)surfaceValue };
                container.SetBinding(VisualElement.BackgroundColorProperty, ((IMarkupExtension<BindingBase>)themeColorBinding).ProvideValue(null));

                var restAreaPreview = new RestAreaPreview();
                // Binding to "." hands the whole row item to the preview.
                restAreaPreview.SetBinding(RestAreaPreview.ParkingInfoProperty, new Binding("."));
                // The command is looked up on the collection's BindingContext (the page view
                // model), because each row's BindingContext is bridator own item and does not expose
                // the command.
                restAreaPreview.SetBinding(RestAreaPreview.RestAreaCommandProperty, new Binding("BindingContext.ShowRestAreaDetailsCommand", source: ParkingInfoEStationsCollection));
                container.Children.Add(restAreaPreview);

                // A one-unit-high line is added after the preview and forms the separator below
                // each row.
                container.Children.Add(new Line { HeightRequest = 1d });

                return container;
            });
        }
    }
}
