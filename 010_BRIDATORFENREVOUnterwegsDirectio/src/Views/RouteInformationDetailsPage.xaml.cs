using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views.BottomSheets;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class RouteInformationDetailsPage : BaseContentPage
{
    private RouteNotificationsDetailsBottomSheetView _routeNotificationsDetailsBottomSheetView;

    public RouteInformationDetailsPage()
    {
        InitializeComponent();
        SetBinding(ShowBottomSheetNotificationsProperty, nameof(ShowBottomSheetNotifications));
        SetBinding(ScrollItemIndexProperty, nameof(ScrollItemIndex));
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
    /// Any change of ScrollItemIndex, whether from the binding or a local set, starts a scroll;
    /// async void means exceptions are not returned to the caller.
    /// </summary>
    protected override async void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        {
            if (propertyName == nameof(ScrollItemIndex))
            {
                await ScrollToTrafficMessageAsync();
            }
        }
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
}
