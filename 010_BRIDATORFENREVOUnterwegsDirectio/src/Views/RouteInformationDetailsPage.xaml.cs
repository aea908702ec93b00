using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Themes;
using BRIDATOR.FENREVO.Unterwegs.Common.Themes.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views.BottomSheets;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class RouteInformationDetailsPage : BaseContentPage
{
    private RouteNotificationsDetailsBottomSheetView _routeNotificationsDetailsBottomSheetView;

    public RouteInformationDetailsPage()
    {
        InitializeComponent();
        BindableLayout.SetItemTemplate(_trafficStackLayout, CreateTrafficTemplate());
        BindableLayout.SetItemTemplate(ParkingInfoRestAreaCollection, CreateRestAreaItemTemplate());
        BindableLayout.SetItemTemplate(ParkingInfoEStationsCollection, CreateParkingInfoTemplate());
        BindableLayout.SetItemTemplate(_activeTolls, CreateSoldProductTemplate());
        BindableLayout.SetItemTemplate(_flexTickets, CreatePostPayProductTemplate());
        this.SetBinding(ShowBottomSheetNotificationsProperty, nameof(ShowBottomSheetNotifications));
        this.SetBinding(ScrollItemIndexProperty, nameof(ScrollItemIndex));
    }

    public bool ShowBottomSheetNotifications
    {
        get => (bool)GetValue(ShowBottomSheetNotificationsProperty);
        set
        {
            // Equal values return early and raise no property change.
            if (ShowBottomSheetNotifications == value)
            {
                return;
            }

            SetValue(ShowBottomSheetNotificationsProperty, value);
            OnPropertyChanged();
        }
    }

    public int ScrollItemIndex
    {
        get => (int)GetValue(ScrollItemIndexProperty);
        set
        {
            if (ScrollItemIndex == value)
            {
                return;
            }

            SetValue(ScrollItemIndexProperty, value);
            OnPropertyChanged();
        }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        if (Device.RuntimePlatform == Device.iOS)
        {
            // Only on iOS, the last row is 66 plus the bottom safe-area inset, so that content
            // clears the home indicator area.
            _dataGrid.RowDefinitions = new RowDefinitionCollection
            {
                new() { Height = new GridLength(0, GridUnitType.Auto) },
                new() { Height = new GridLength(0, GridUnitType.Auto) },
                new() { Height = new GridLength(1, GridUnitType.Star) },
                new() { Height = 66 + SaveAreaInsets.Bottom }
            };
        }
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        _routeNotificationsDetailsBottomSheetView?.SetBindingContext(BindingContext);
    }

    /// <summary>
    /// Async void override: exceptions can't reach the caller, so the body is wrapped in a
    /// catch-all to keep a failure from crashing the page.
    /// </summary>
    protected override async void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);

        try
        {
            // Only a change to true opens the sheet; setting it false does nothing here.
            if (propertyName == ShowBottomSheetNotificationsProperty.PropertyName && ShowBottomSheetNotifications)
            {
                // Runs on the main thread since it creates and assigns views.
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    // The sheet view is created once and reused on later openings; the binding
                    // context is reapplied each time because BindingContext may have changed
                    // since.
                    _routeNotificationsDetailsBottomSheetView ??= new RouteNotificationsDetailsBottomSheetView();
                    _routeNotificationsDetailsBottomSheetView?.SetBindingContext(BindingContext);
                    BottomSheetContent = _routeNotificationsDetailsBottomSheetView;
                });
            }
            else if (propertyName == ScrollItemIndexProperty.PropertyName) await ScrollToTrafficMessageAsync();
        }
        catch { }
    }

    private async Task ScrollToTrafficMessageAsync()
    {
        int index = ScrollItemIndex;
        // Out-of-range values, including the -1 reset, do nothing, so the container stays as it
        // was.
        if (index < 0 || index >= _trafficStackLayout.Children.Count)
        {
            return;
        }

        _trafficContainer.IsContainerOpen = true;
        // Waits 200 ms after opening the traffic container before scrolling to the child view.
        await Task.Delay(200);
        var view = _trafficStackLayout.Children[index] as InformationBox;
        await _scrollView.ScrollToAsync(view, ScrollToPosition.Center, true);
        // Resetting to -1 means a later request for the same index is still a change and scrolls
        // again. Setting it goes back through OnPropertyChanged, where -1 fails the range check
        // and stops.
        ScrollItemIndex = -1;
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
