/*
 * Wraps a CustomBasemap in a ContentView, exposes its settings as two-way bindable properties, and
 * builds the map only when it is first needed. Each CLR setter skips unchanged values and then
 * goes through the OnPropertyChanged override, which Xamarin.Forms also calls when a binding
 * changes a value through SetValue. Until the map exists, only a change to CurrentPosition (which
 * creates the map centred there) or a non-empty PinsSource (which moves CurrentPosition to the
 * first pin) does anything; most other values are read once when CreateBasemap copies them into
 * the new map. Once _initialized is set, each change is copied to the matching map property or to
 * the zoom buttons, loading label and debug overlay from the XAML. The zoom and radius click
 * handlers act on the map directly.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseMapView : ContentView
    {
        /// <summary>
        /// Plain backing field for CustomPins. It is not a bindable property, and nothing here
        /// passes it to the map, so setting it only raises a change notification.
        /// </summary>
        private IList<CustomPin> customPins;

        /// <summary>
        /// Stays false until CreateBasemap has built and inserted the map. OnPropertyChanged uses
        /// it to choose between setting up the map and forwarding changes to it.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Null until CreateBasemap runs, so every use of it after initialization assumes a map has
        /// been created.
        /// </summary>
        private CustomBasemap _baseMap;

        public BaseMapView()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// BindableProperty which can be used to overwrite the standard TELRARA-Tiles.
        /// </summary>
        public static readonly BindableProperty TelraraTileUrlTemplateProperty = BindableProperty.Create(
            nameof(TelraraTileUrlTemplate),
            typeof(string),
            typeof(BaseMapView),
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Like the other properties below, this defaults to TwoWay binding. Any property without
        /// an explicit defaultValue starts at its type's default (false, 0, null, or a zero
        /// Position).
        /// </summary>
        public static readonly BindableProperty CachePinsProperty = BindableProperty.Create(
            nameof(CachePins),
            typeof(bool),
            typeof(BaseMapView),
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// A change here before initialization is what creates the map. Because the default is the
        /// zero Position, a value equal to (0, 0) raises no change and so does not create the map.
        /// </summary>
        public static readonly BindableProperty CurrentPositionProperty = BindableProperty.Create(
            nameof(CurrentPosition),
            typeof(Position),
            typeof(BaseMapView),
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty DisableRegionMovementAfterInitalizationProperty = BindableProperty.Create(
            nameof(DisableRegionMovementAfterInitalization),
            typeof(bool),
            typeof(BaseMapView),
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// HasScrollEnabled, HasZoomButtons, HasZoomEnabled and NavigateToPinsEnabled are the only
        /// flags that default to true.
        /// </summary>
        public static readonly BindableProperty HasScrollEnabledProperty = BindableProperty.Create(
            nameof(HasScrollEnabled),
            typeof(bool),
            typeof(BaseMapView),
            defaultValue: true,
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty HasZoomButtonsProperty = BindableProperty.Create(
            nameof(HasZoomButtons),
            typeof(bool),
            typeof(BaseMapView),
            defaultValue: true,
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty HasZoomEnabledProperty = BindableProperty.Create(
            nameof(HasZoomEnabled),
            typeof(bool),
            typeof(BaseMapView),
            defaultValue: true,
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IsCurrentLocationShownProperty = BindableProperty.Create(nameof(IsCurrentLocationShown), typeof(bool), typeof(BaseMapView), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IsDataLoadingProperty = BindableProperty.Create(
                           nameof(IsDataLoading),
                           typeof(bool),
                           typeof(BaseMapView),
                           defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty LoadLabelBottomMarginProperty = BindableProperty.Create(
                                           nameof(LoadLabelBottomMargin),
                                           typeof(double),
                                           typeof(BaseMapView),
                                           defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty LocationEnabledProperty = BindableProperty.Create(
                                           nameof(LocationEnabled),
                                           typeof(bool),
                                           typeof(BaseMapView),
                                           defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Starts at 2. The zoom buttons change the map's own value by a factor of 1.4, not this
        /// property.
        /// </summary>
        public static readonly BindableProperty MapDiameterProperty = BindableProperty.Create(nameof(MapDiameter), typeof(float), typeof(BaseMapView), defaultValue: 2f, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty MapTypeProperty = BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(BaseMapView), defaultValue: MapType.Street, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty NavigateToPinsEnabledProperty = BindableProperty.Create(
                                           nameof(NavigateToPinsEnabled),
                                           typeof(bool),
                                           typeof(BaseMapView),
                                           defaultValue: true,
                                           defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The map is never handed this command directly. CreateBasemap gives it a wrapper that
        /// looks this property up on each tap, so rebinding the command later needs no forwarding
        /// branch.
        /// </summary>
        public static readonly BindableProperty PinClickedProperty = BindableProperty.Create(
                                                      nameof(PinClicked),
                                                      typeof(ICommand),
                                                      typeof(BaseMapView),
                                                      defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Only the list reference is watched. Adding or removing items in the same list raises no
        /// change here, so nothing new is forwarded to the map.
        /// </summary>
        public static readonly BindableProperty PinsSourceProperty = BindableProperty.Create(nameof(PinsSource), typeof(IList<CustomPin>), typeof(BaseMapView), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty SafeAreaInsetsProperty = BindableProperty.Create(nameof(SafeAreaInsets), typeof(Thickness), typeof(BaseMapView), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty SelectedTripProperty = BindableProperty.Create(
            nameof(SelectedTrip),
            typeof(TripModel),
            typeof(BaseMapView),
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty ShowDebugOptionsProperty = BindableProperty.Create(nameof(ShowDebugOptions), typeof(bool), typeof(BaseMapView), defaultValue: false, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty TripsProperty = BindableProperty.Create(nameof(Trips), typeof(ObservableCollection<TripModel>), typeof(BaseMapView), defaultBindingMode: BindingMode.TwoWay);

        public string TelraraTileUrlTemplate
        {
            get => (string)GetValue(TelraraTileUrlTemplateProperty);
            set
            {
                // Uses an ordinal comparison, so two templates that differ only in letter case
                // still count as a change.
                if (string.Equals(TelraraTileUrlTemplate, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TelraraTileUrlTemplateProperty, value);
                OnPropertyChanged();
            }
        }

        public bool CachePins
        {
            get => (bool)GetValue(CachePinsProperty);
            set
            {
                if (CachePins == value)
                {
                    return;
                }
                SetValue(CachePinsProperty, value);
                OnPropertyChanged();
            }
        }

        public Position CurrentPosition
        {
            get => (Position)GetValue(CurrentPositionProperty);
            set
            {
                // Relies on Position's value equality, so assigning the same coordinates again
                // neither notifies nor rebuilds anything.
                if (CurrentPosition == value)
                {
                    return;
                }
                SetValue(CurrentPositionProperty, value);
                OnPropertyChanged();
            }
        }

        public IList<CustomPin> CustomPins
        {
            get => customPins;
            set
            {
                // Equals here compares references for ordinary lists. Assigning a new list with
                // the same contents still counts as a change.
                if (Equals(CustomPins, value))
                {
                    return;
                }
                customPins = value;
                OnPropertyChanged();
            }
        }

        public bool DisableRegionMovementAfterInitalization
        {
            get => (bool)GetValue(DisableRegionMovementAfterInitalizationProperty);
            set
            {
                if (DisableRegionMovementAfterInitalization == value)
                {
                    return;
                }
                SetValue(DisableRegionMovementAfterInitalizationProperty, value);
                OnPropertyChanged();
            }
        }

        public bool HasScrollEnabled
        {
            get => (bool)GetValue(HasScrollEnabledProperty);
            set
            {
                if (HasScrollEnabled == value)
                {
                    return;
                }
                SetValue(HasScrollEnabledProperty, value);
                OnPropertyChanged();
            }
        }

        public bool HasZoomButtons
        {
            get => (bool)GetValue(HasZoomButtonsProperty);
            set
            {
                if (HasZoomButtons == value)
                {
                    return;
                }
                SetValue(HasZoomButtonsProperty, value);
                OnPropertyChanged();
            }
        }

        public bool HasZoomEnabled
        {
            get => (bool)GetValue(HasZoomEnabledProperty);
            set
            {
                if (HasZoomEnabled == value)
                {
                    return;
                }
                SetValue(HasZoomEnabledProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsCurrentLocationShown
        {
            get => (bool)GetValue(IsCurrentLocationShownProperty);
            set
            {
                if (IsCurrentLocationShown == value)
                {
                    return;
                }
                SetValue(IsCurrentLocationShownProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsDataLoading
        {
            get => (bool)GetValue(IsDataLoadingProperty);
            set
            {
                if (IsDataLoading == value)
                {
                    return;
                }
                SetValue(IsDataLoadingProperty, value);
                OnPropertyChanged();
            }
        }

        public double LoadLabelBottomMargin
        {
            get => (double)GetValue(LoadLabelBottomMarginProperty);
            set
            {
                if (LoadLabelBottomMargin == value)
                {
                    return;
                }
                SetValue(LoadLabelBottomMarginProperty, value);
                OnPropertyChanged();
            }
        }

        public bool LocationEnabled
        {
            get => (bool)GetValue(LocationEnabledProperty);
            set
            {
                if (LocationEnabled == value)
                {
                    return;
                }
                SetValue(LocationEnabledProperty, value);
                OnPropertyChanged();
            }
        }

        public float MapDiameter
        {
            get => (float)GetValue(MapDiameterProperty);
            set
            {
                if (MapDiameter == value)
                {
                    return;
                }
                SetValue(MapDiameterProperty, value);
                OnPropertyChanged();
            }
        }

        public MapType MapType
        {
            get => (MapType)GetValue(MapTypeProperty);
            set
            {
                if (MapType == value)
                {
                    return;
                }
                SetValue(MapTypeProperty, value);
                OnPropertyChanged();
            }
        }

        public bool NavigateToPinsEnabled
        {
            get => (bool)GetValue(NavigateToPinsEnabledProperty);
            set
            {
                if (NavigateToPinsEnabled == value)
                {
                    return;
                }
                SetValue(NavigateToPinsEnabledProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand PinClicked
        {
            get => (ICommand)GetValue(PinClickedProperty);
            set
            {
                if (Equals(PinClicked, value))
                {
                    return;
                }
                SetValue(PinClickedProperty, value);
                OnPropertyChanged();
            }
        }

        public IList<CustomPin> PinsSource
        {
            get => (IList<CustomPin>)GetValue(PinsSourceProperty);
            set
            {
                // Reference comparison, as with CustomPins. Only a different list instance reaches
                // OnPropertyChanged.
                if (Equals(PinsSource, value))
                {
                    return;
                }
                SetValue(PinsSourceProperty, value);
                OnPropertyChanged();
            }
        }

        public Thickness SafeAreaInsets
        {
            get => (Thickness)GetValue(SafeAreaInsetsProperty);
            set
            {
                if (SafeAreaInsets == value)
                {
                    return;
                }
                SetValue(SafeAreaInsetsProperty, value);
                OnPropertyChanged();
            }
        }

        public TripModel SelectedTrip
        {
            get => (TripModel)GetValue(SelectedTripProperty);
            set
            {
                if (Equals(SelectedTrip, value))
                {
                    return;
                }
                SetValue(SelectedTripProperty, value);
                OnPropertyChanged();
            }
        }

        public bool ShowDebugOptions
        {
            get => (bool)GetValue(ShowDebugOptionsProperty);
            set
            {
                if (ShowDebugOptions == value)
                {
                    return;
                }
                SetValue(ShowDebugOptionsProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Forwarded to the map as the same collection instance. Collection-changed events from it
        /// are not handled in this view.
        /// </summary>
        public ObservableCollection<TripModel> Trips
        {
            get => (ObservableCollection<TripModel>)GetValue(TripsProperty);
            set
            {
                if (Equals(Trips, value))
                {
                    return;
                }
                SetValue(TripsProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion Properties

        /// <summary>
        /// Receives names from both the explicit setter calls and the framework's own
        /// notifications. The branches only copy current values, so being called more than once for
        /// the same change does no harm.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Before the map exists, changes are not forwarded. Any value set in this phase is
            // picked up later, when CreateBasemap reads every property into the new map.
            if (!_initialized)
            {
                OnBasemapNotIniaitlized(propertyName);
                return;
            }

            if (propertyName == CurrentPositionProperty.PropertyName)
            {
                _baseMap.CurrentPosition = CurrentPosition;
            }
            else if (propertyName == TelraraTileUrlTemplateProperty.PropertyName)
            {
                _baseMap.TelraraTileUrlTemplate = TelraraTileUrlTemplate;
            }
            else if (propertyName == HasZoomEnabledProperty.PropertyName)
            {
                // The zoom buttons show only when both HasZoomButtons and HasZoomEnabled are true.
                // That is why this branch and the HasZoomButtons branch both recompute the same
                // expression.
                ZoomButtonContainer.IsVisible = HasZoomButtons && HasZoomEnabled;
                _baseMap.HasZoomEnabled = HasZoomEnabled;
            }
            else if (propertyName == HasScrollEnabledProperty.PropertyName)
            {
                _baseMap.HasScrollEnabled = HasScrollEnabled;
            }
            else if (propertyName == MapDiameterProperty.PropertyName)
            {
                _baseMap.MapDiameter = MapDiameter;
            }
            else if (propertyName == VisualElement.IsVisibleProperty.PropertyName)
            {
                // Mirrors this view's own IsVisible onto the map, using the framework's
                // VisualElement property name rather than one declared here.
                _baseMap.IsVisible = IsVisible;
            }
            else if (propertyName == IsCurrentLocationShownProperty.PropertyName)
            {
                _baseMap.IsCurrentLocationShown = IsCurrentLocationShown;
            }
            else if (propertyName == TripsProperty.PropertyName)
            {
                _baseMap.Trips = Trips;
            }
            else if (propertyName == SelectedTripProperty.PropertyName)
            {
                _baseMap.SelectedTrip = SelectedTrip;
            }
            else if (propertyName == PinsSourceProperty.PropertyName)
            {
                _baseMap.PinsSource = PinsSource;
            }
            else if (propertyName == HasZoomButtonsProperty.PropertyName)
            {
                ZoomButtonContainer.IsVisible = HasZoomButtons && HasZoomEnabled;
                _baseMap.HasZoomButtons = HasZoomButtons;
            }
            else if (propertyName == SafeAreaInsetsProperty.PropertyName)
            {
                // The zoom buttons keep a 30-unit bottom gap plus the bottom inset. For example,
                // an inset of 34 gives a bottom padding of 64.
                ZoomButtonContainer.Padding = new Thickness(0, 0, 0, 30 + SafeAreaInsets.Bottom);
                // With SafeAreaInsets.Bottom = 34 and LoadLabelBottomMargin = 20, this gives a
                // margin of (10, 10, 10, 64).
                LoadingLabel.Margin = new Thickness(10, 10, 10, 10 + SafeAreaInsets.Bottom + LoadLabelBottomMargin);
            }
            else if (propertyName == LocationEnabledProperty.PropertyName)
            {
                _baseMap.LocationEnabled = LocationEnabled;
            }
            else if (propertyName == IsDataLoadingProperty.PropertyName)
            {
                LoadingLabel.IsVisible = IsDataLoading;
            }
            else if (propertyName == LoadLabelBottomMarginProperty.PropertyName)
            {
                // This branch sets zero side and top margins and adds no 10. With the same inset
                // of 34 and margin of 20, it gives (0, 0, 0, 54).
                LoadingLabel.Margin = new Thickness(0, 0, 0, SafeAreaInsets.Bottom + LoadLabelBottomMargin);
            }
            else if (propertyName == CachePinsProperty.PropertyName)
            {
                _baseMap.CachePins = CachePins;
            }
            else if (propertyName == MapTypeProperty.PropertyName)
            {
                _baseMap.MapType = MapType;
            }
            else if (propertyName == DisableRegionMovementAfterInitalizationProperty.PropertyName)
            {
                _baseMap.DisableRegionMovementAfterInitalization = DisableRegionMovementAfterInitalization;
            }
            else if (propertyName == NavigateToPinsEnabledProperty.PropertyName)
            {
                _baseMap.NavigateToPinsEnabled = NavigateToPinsEnabled;
            }
            else if (propertyName == ShowDebugOptionsProperty.PropertyName)
            {
                // Only toggles the XAML debug element; the map itself is not told.
                _debug.IsVisible = ShowDebugOptions;
            }
        }

        /// <summary>
        /// Handles the two ways the map can come into existence. All other property names are
        /// ignored at this stage.
        /// </summary>
        private void OnBasemapNotIniaitlized(string propertyName)
        {
            if (propertyName == CurrentPositionProperty.PropertyName)
            {
                // Centres the new map on the position with a span of 0.1 degrees of latitude and
                // of longitude.
                CreateBasemap(new MapSpan(CurrentPosition, 0.1, 0.1));
            }
            else if (propertyName == PinsSourceProperty.PropertyName)
            {
                // A null or empty list does nothing, and the map keeps waiting for a position.
                if (PinsSource?.Any() == true)
                {
                    // Goes through the CurrentPosition setter, so this re-enters OnPropertyChanged
                    // and creates the map there. If the first pin's position equals the current
                    // value, the setter returns early and no map is created.
                    CurrentPosition = PinsSource[0].Position;
                }
            }
        }

        /// <summary>
        /// Builds the map from the current property values, updates the overlays, and inserts the
        /// map into _mapGrid. From then on, OnPropertyChanged forwards changes instead of setting
        /// things up.
        /// </summary>
        private void CreateBasemap(MapSpan region = null)
        {
            // If any named XAML element is missing, the method returns before setting
            // _initialized. A later CurrentPosition change will then try again.
            if (LoadingLabel == null || ZoomButtonContainer == null || _debug == null || _mapGrid == null)
            {
                return;
            }

            // A null region falls back to this fixed centre with a 0.1-degree span. The
            // initializer copies the current values of the bindable properties. PinClicked becomes
            // a Prism DelegateCommand that reads this view's PinClicked on each tap, so a tap is
            // ignored while no command is bound.
            var baseMap = new CustomBasemap(region ?? new MapSpan(new Position(48.20499918, 16.370498518), 0.1, 0.1))
            {
                HorizontalOptions = new LayoutOptions(LayoutAlignment.Fill, true),
                VerticalOptions = new LayoutOptions(LayoutAlignment.Fill, true),
                HasScrollEnabled = HasScrollEnabled,
                HasZoomEnabled = HasZoomEnabled,
                MapDiameter = MapDiameter,
                MapType = MapType,
                CachePins = CachePins,
                PinsSource = PinsSource,
                Trips = Trips,
                IsCurrentLocationShown = IsCurrentLocationShown,
                DisableRegionMovementAfterInitalization = DisableRegionMovementAfterInitalization,
                NavigateToPinsEnabled = NavigateToPinsEnabled,
                LocationEnabled = LocationEnabled,
                SelectedTrip = SelectedTrip,
                HasZoomButtons = HasZoomButtons,
                CurrentPosition = CurrentPosition,
                PinClicked = new DelegateCommand<CustomPin>(pin => PinClicked?.Execute(pin)),
                IsVisible = IsVisible,
            };

            // The next-but-one line assigns Margin again, so the (10, 10, 10, …) form set there is
            // the one that remains.
            LoadingLabel.Margin = new Thickness(0, 0, 0, SafeAreaInsets.Bottom + LoadLabelBottomMargin);
            LoadingLabel.IsVisible = IsDataLoading;
            ZoomButtonContainer.Padding = new Thickness(0, 0, 0, 30 + SafeAreaInsets.Bottom);
            LoadingLabel.Margin = new Thickness(10, 10, 10, 10 + SafeAreaInsets.Bottom + LoadLabelBottomMargin);
            // Same rule as in OnPropertyChanged: the buttons show only when both flags are true.
            ZoomButtonContainer.IsVisible = HasZoomButtons && HasZoomEnabled;

            _debug.IsVisible = ShowDebugOptions;
            _baseMap = baseMap;
            // Inserting at index 0 puts the map first in _mapGrid's child order, so any later
            // children in that grid are drawn above it.
            _mapGrid.Children.Insert(0, _baseMap);

            // Set before the tile template is applied, so changes that arrive from here on are
            // forwarded to _baseMap.
            _initialized = true;

            // TelraraTileUrlTemplate is not part of the snapshot above; it is applied separately, at
            // once on iOS.
            if (Device.RuntimePlatform == Device.iOS)
            {
                _baseMap.TelraraTileUrlTemplate = TelraraTileUrlTemplate;
            }
            else
            {
                // ContinueWith runs off the UI thread, so the assignment is marshalled back with
                // BeginInvokeOnMainThread. The template is read when that delegate runs, so a
                // value changed during the one-second wait is the one applied.
                Task.Delay(1000).ContinueWith(t =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        _baseMap.TelraraTileUrlTemplate = TelraraTileUrlTemplate;
                    });
                });
            }
        }

        /// <summary>
        /// Each tap widens the map by a factor of 1.4, for example from 2 to 2.8. Only the map's
        /// value changes; the bindable MapDiameter keeps bridator value.
        /// </summary>
        private void MinusClicked(object sender, EventArgs e)
        {
            _baseMap.MapDiameter = _baseMap.MapDiameter * 1.4f;
        }

        /// <summary>
        /// The opposite of MinusClicked: for example, 2 becomes about 1.43. A Plus tap followed by
        /// a Minus tap returns to roughly the starting value, give or take float rounding.
        /// </summary>
        private void PlusClicked(object sender, EventArgs e)
        {
            _baseMap.MapDiameter = _baseMap.MapDiameter / 1.4f;
        }

        private void MapDiameterClicked(object sender, EventArgs e)
        {
            // Shows the map's current span radius in meters, formatted by the default ToString of
            // its numeric type, with an "m" suffix.
            _radiusMeter.Text = _baseMap.CurrentMapSpanRadiusInMeter.ToString() + "m";
        }
    }
}
