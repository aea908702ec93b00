/*
 * Shows the map and opens a filter bottom sheet when the bindable IsMapFiltersVisible flag turns
 * true. The flag is bound two-way to the same-named path on the binding context, so the view model
 * can open the sheet. The sheet view is created once, reused, and moved to each new binding
 * context.
 */
using System;
using System.Runtime.CompilerServices;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.Common.Views.MapPageBottomSheets;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapPage
    {
        public static readonly BindableProperty IsMapFiltersVisibleProperty = BindableProperty.Create("IsMapFiltersVisible", typeof(bool), typeof(MapPage), defaultBindingMode: BindingMode.TwoWay);
        private MapFilterBottomSheetView? _mapFilterBottomSheetView;

        public MapPage()
        {
            InitializeComponent();
            this.SetBinding(IsMapFiltersVisibleProperty, nameof(IsMapFiltersVisible));
        }

        public bool IsMapFiltersVisible
        {
            get => (bool)GetValue(IsMapFiltersVisibleProperty);
            set
            {
                // Equal values return early, so no redundant set or notification happens.
                if (IsMapFiltersVisible == value) return;
                SetValue(IsMapFiltersVisibleProperty, value);
                OnPropertyChanged(nameof(IsMapFiltersVisible));
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Keeps the button 30 units above the bottom safe-area inset; an inset of 34 gives 64.
            _filterButton.Padding = new Thickness(0, 0, 0, 30 + SaveAreaInsets.Bottom);

            _baseMap.SafeAreaInsets = SaveAreaInsets;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Before the sheet first opens there is nothing to update; it gets the context when
            // created.
            _mapFilterBottomSheetView?.SetBindingContext(BindingContext);
        }

        protected override async void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only a change to true reacts here; turning the flag false leaves BottomSheetContent
            // as it is.
            if (propertyName == IsMapFiltersVisibleProperty.PropertyName && IsMapFiltersVisible)
            {
                // Creating the view and assigning content run on the main thread.
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    _mapFilterBottomSheetView ??= new MapFilterBottomSheetView();
                    _mapFilterBottomSheetView?.SetBindingContext(BindingContext);
                    BottomSheetContent = _mapFilterBottomSheetView;
                });
            }
        }
    }
}
