/*
 * Extends the Xamarin.Forms map with bindable settings that drive what it shows. Changes to
 * position, diameter or visibility re-center the map. Changes to the pin source or the visible
 * region refilter and re-render the pins, and changes to the trips redraw the route polylines.
 * Every change passes through the OnPropertyChanged override, which picks the reaction by property
 * name and then raises OnBasemapPropertyChanged. Pin updates run on background tasks that share
 * one cancellation source, so a new update cancels the running one, and their changes to Pins are
 * queued to the main thread.
 */
using Acr.UserDialogs;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using Prism.Ioc;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomBasemap: Map
    {
        /// <summary>
        /// Burst size for RenderPinsInBackground: a pause follows once more than this many pins
        /// have been queued since the last pause.
        /// </summary>
        private const int DEFAULT_PINS_BEFORE_TIMEOUT = 35;
        /// <summary>
        /// Pause in milliseconds between bursts, passed to Task.Delay together with the update's
        /// cancellation token.
        /// </summary>
        private const int DEFAULT_RENDER_TIMEOUT = 75;

        /// <summary>
        /// Upper bound on rendered pins; anything past this after sorting by priority is dropped by
        /// Take.
        /// </summary>
        private const int MAX_PINS = 500;
        /// <summary>
        /// Radius of the region last handed to a pin update, or 0 when that region was null.
        /// </summary>
        private double _currentMapSpanRadiusInMeter;

        /// <summary>
        /// Shared by every pin update: each new update cancels the current source and replaces it,
        /// so only the newest run keeps going.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        private bool _initialized;
        /// <summary>
        /// Set by OnMapReady and combined with IsVisible in IsMapReady.
        /// </summary>
        private bool _mapLoaded;

        /// <summary>
        /// Resolved from the Prism container when the map is constructed, so the container must
        /// already hold registrations for both interfaces.
        /// </summary>
        private readonly ILoggerProxy _logger = ContainerLocator.Container.Resolve<ILoggerProxy>();
        private readonly IMapPinInformationProvider _mapPinInformationProvider = ContainerLocator.Container.Resolve<IMapPinInformationProvider>();
        /// <summary>
        /// Backing field for CustomPins; unlike the other lists it is a plain field, not a bindable
        /// property.
        /// </summary>
        private IList<CustomPin> _customPins;

        public CustomBasemap(MapSpan region): base(region)
        {
            // PinsSource is set after the XAML loads; the assignment goes through
            // OnPropertyChanged and starts a pin update with the still-null visible region unless
            // CachePins is set.
            InitializeComponent();
            PinsSource = new List<CustomPin>();
        }
        /// <summary>
        /// Raised with the property name after the map's own reaction; skipped if that reaction
        /// throws.
        /// </summary>
        public event EventHandler<string> OnBasemapPropertyChanged;

        /// <summary>
        /// Holds the value stored by the last pin update; it does not follow the map live.
        /// </summary>
        public double CurrentMapSpanRadiusInMeter
        {
            get { return _currentMapSpanRadiusInMeter; }
        }

        public static readonly BindableProperty TelraraTileUrlTemplateProperty =
            BindableProperty.Create(nameof(TelraraTileUrlTemplate), typeof(string), typeof(CustomBasemap), null, BindingMode.TwoWay);

        public string TelraraTileUrlTemplate
        {
            get => (string)GetValue(TelraraTileUrlTemplateProperty);
            set
            {
                // Ordinal comparison, so a value that differs only in letter case is still stored.
                if (String.Equals(TelraraTileUrlTemplate, value, StringComparison.Ordinal))
                    return;

                SetValue(TelraraTileUrlTemplateProperty, value);

                OnPropertyChanged(nameof(TelraraTileUrlTemplate));
            }
        }

        /// <summary>
        /// When true, pin updates keep only pins inside the visible region and are skipped while
        /// that region is null; when false every non-null pin is considered.
        /// </summary>
        public static readonly BindableProperty CachePinsProperty =
            BindableProperty.Create(nameof(CachePins), typeof(bool), typeof(CustomBasemap), null, BindingMode.TwoWay);

        public bool CachePins
        {
            get => (bool)GetValue(CachePinsProperty);
            set
            {
                if (CachePins == value)
                    return;

                SetValue(CachePinsProperty, value);

                OnPropertyChanged(nameof(CachePins));
            }
        }

        /// <summary>
        /// Setting this starts a pin update for the new region.
        /// </summary>
        public static readonly BindableProperty CurrentlyVisibleRegionProperty =
            BindableProperty.Create(nameof(CurrentlyVisibleRegion), typeof(MapSpan), typeof(CustomBasemap), null, BindingMode.TwoWay);

        public MapSpan CurrentlyVisibleRegion
        {
            get => (MapSpan)GetValue(CurrentlyVisibleRegionProperty);
            set
            {
                if (CurrentlyVisibleRegion == value)
                    return;

                SetValue(CurrentlyVisibleRegionProperty, value);

                OnPropertyChanged(nameof(CurrentlyVisibleRegion));
            }
        }

        /// <summary>
        /// Center used by MoveToRegion; NavigateToPins also writes it, which re-centers the map.
        /// </summary>
        public static readonly BindableProperty CurrentPositionProperty =
            BindableProperty.Create(nameof(CurrentPosition), typeof(Position), typeof(CustomBasemap), null, BindingMode.TwoWay);

        public Position CurrentPosition
        {
            get => (Position)GetValue(CurrentPositionProperty);
            set
            {
                if (CurrentPosition == value)
                    return;

                SetValue(CurrentPositionProperty, value);

                OnPropertyChanged(nameof(CurrentPosition));
            }
        }

        public IList<CustomPin> CustomPins
        {
            get => _customPins;
            set
            {
                if (Equals(CustomPins, value))
                    return;

                _customPins = value;
                OnPropertyChanged(nameof(CustomPins));
            }
        }

        public static readonly BindableProperty DisableRegionMovementAfterInitalizationProperty =
            BindableProperty.Create(nameof(DisableRegionMovementAfterInitalization), typeof(bool), typeof(CustomBasemap), null, BindingMode.TwoWay);

        public bool DisableRegionMovementAfterInitalization
        {
            get => (bool)GetValue(DisableRegionMovementAfterInitalizationProperty);
            set
            {
                if (DisableRegionMovementAfterInitalization == value)
                    return;

                SetValue(DisableRegionMovementAfterInitalizationProperty, value);

                OnPropertyChanged(nameof(DisableRegionMovementAfterInitalization));
            }
        }

        public static readonly BindableProperty HasZoomButtonsProperty =
            BindableProperty.Create(nameof(HasZoomButtons), typeof(bool), typeof(CustomBasemap), null, BindingMode.TwoWay);

        public bool HasZoomButtons
        {
            get => (bool)GetValue(HasZoomButtonsProperty);
            set
            {
                if (HasZoomButtons == value)
                    return;

                SetValue(HasZoomButtonsProperty, value);

                OnPropertyChanged(nameof(HasZoomButtons));
            }
        }

        public static readonly BindableProperty IsCurrentLocationShownProperty =
            BindableProperty.Create(nameof(IsCurrentLocationShown), typeof(bool), typeof(CustomBasemap), null, BindingMode.TwoWay);

        public bool IsCurrentLocationShown
        {
            get => (bool)GetValue(IsCurrentLocationShownProperty);
            set
            {
                if (IsCurrentLocationShown == value)
                    return;

                SetValue(IsCurrentLocationShownProperty, value);

                OnPropertyChanged(nameof(IsCurrentLocationShown));
            }
        }

        /// <summary>
        /// True only after OnMapReady and while the control is visible.
        /// </summary>
        public bool IsMapReady => _mapLoaded && IsVisible;

        public static readonly BindableProperty LocationEnabledProperty =
            BindableProperty.Create(nameof(LocationEnabled), typeof(bool), typeof(CustomBasemap), null, BindingMode.TwoWay);

        public bool LocationEnabled
        {
            get => (bool)GetValue(LocationEnabledProperty);
            set
            {
                if (LocationEnabled == value)
                    return;

                SetValue(LocationEnabledProperty, value);

                OnPropertyChanged(nameof(LocationEnabled));
            }
        }

        /// <summary>
        /// The default of 2 gives a 2000 m radius in MoveToRegion.
        /// </summary>
        public static readonly BindableProperty MapDiameterProperty =
            BindableProperty.Create(nameof(MapDiameter), typeof(float), typeof(CustomBasemap), 2f, BindingMode.TwoWay);

        public float MapDiameter
        {
            get => (float)GetValue(MapDiameterProperty);
            set
            {
                if (MapDiameter == value)
                    return;

                SetValue(MapDiameterProperty, value);

                OnPropertyChanged(nameof(MapDiameter));
            }
        }

        /// <summary>
        /// Defaults to true; when false NavigateToPins leaves position and diameter alone. Toggling
        /// it also reruns the pin update.
        /// </summary>
        public static readonly BindableProperty NavigateToPinsEnabledProperty =
            BindableProperty.Create(nameof(NavigateToPinsEnabled), typeof(bool), typeof(CustomBasemap), true, BindingMode.TwoWay);

        public bool NavigateToPinsEnabled
        {
            get => (bool)GetValue(NavigateToPinsEnabledProperty);
            set
            {
                if (NavigateToPinsEnabled == value)
                    return;

                SetValue(NavigateToPinsEnabledProperty, value);

                OnPropertyChanged(nameof(NavigateToPinsEnabled));
            }
        }

        /// <summary>
        /// Executed by OnPinClicked with the tapped CustomPin as parameter.
        /// </summary>
        public static readonly BindableProperty PinClickedProperty =
            BindableProperty.Create(nameof(PinClicked), typeof(ICommand), typeof(CustomBasemap), null, BindingMode.TwoWay);

        public ICommand PinClicked
        {
            get => (ICommand)GetValue(PinClickedProperty);
            set
            {
                if (Equals(PinClicked, value))
                    return;

                SetValue(PinClickedProperty, value);

                OnPropertyChanged(nameof(PinClicked));
            }
        }

        /// <summary>
        /// Full pin list; each new list reruns filtering and rendering into Pins.
        /// </summary>
        public static readonly BindableProperty PinsSourceProperty =
            BindableProperty.Create(nameof(PinsSource), typeof(IList<CustomPin>), typeof(CustomBasemap), null, BindingMode.TwoWay);

        public IList<CustomPin> PinsSource
        {
            get => (IList<CustomPin>)GetValue(PinsSourceProperty);
            set
            {
                if (Equals(PinsSource, value))
                    return;

                SetValue(PinsSourceProperty, value);

                OnPropertyChanged(nameof(PinsSource));
            }
        }

        /// <summary>
        /// Assigning a non-null trip redraws the lines; assigning null does not.
        /// </summary>
        public static readonly BindableProperty SelectedTripProperty =
            BindableProperty.Create(nameof(SelectedTrip), typeof(TripModel), typeof(CustomBasemap), null, BindingMode.TwoWay);

        public TripModel SelectedTrip
        {
            get => (TripModel)GetValue(SelectedTripProperty);
            set
            {
                if (Equals(SelectedTrip, value))
                    return;

                SetValue(SelectedTripProperty, value);

                OnPropertyChanged(nameof(SelectedTrip));
            }
        }

        /// <summary>
        /// Only assigning a different collection instance redraws; edits inside the same collection
        /// trigger nothing here.
        /// </summary>
        public static readonly BindableProperty TripsProperty =
            BindableProperty.Create(nameof(Trips), typeof(ObservableCollection<TripModel>), typeof(CustomBasemap), null, BindingMode.TwoWay);

        public ObservableCollection<TripModel> Trips
        {
            get => (ObservableCollection<TripModel>)GetValue(TripsProperty);
            set
            {
                if (Equals(Trips, value))
                    return;

                SetValue(TripsProperty, value);

                OnPropertyChanged(nameof(Trips));
            }
        }

        /// <summary>
        /// Marks the map loaded before the first move to CurrentPosition and MapDiameter.
        /// </summary>
        public void OnMapReady()
        {
            _mapLoaded = true;

            MoveToRegion();
        }

        public void OnPinClicked(CustomPin pin)
        {
            // With no command bound the click is ignored; CanExecute is not consulted.
            PinClicked?.Execute(pin);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            try
            {
                // Base call first, so bindings and PropertyChanged listeners see the change before
                // the map reacts.
                base.OnPropertyChanged(propertyName);

                var bindablePropertyName = propertyName;

                // IsVisible is included so the map re-centers whenever visibility changes.
                if (bindablePropertyName == MapDiameterProperty.PropertyName ||
                    bindablePropertyName == CurrentPositionProperty.PropertyName ||
                    bindablePropertyName == IsVisibleProperty.PropertyName)
                {
                    MoveToRegion();
                }
                else if (bindablePropertyName == PinsSourceProperty.PropertyName ||
                         bindablePropertyName == NavigateToPinsEnabledProperty.PropertyName)
                {
                    UpdateVisiblePinsInBackgroundSynchronized(CurrentlyVisibleRegion);
                }
                else if (bindablePropertyName == TripsProperty.PropertyName ||
                         bindablePropertyName == SelectedTripProperty.PropertyName && SelectedTrip != null)
                {
                    // && binds tighter than ||, so a Trips change always redraws, while a
                    // SelectedTrip change redraws only for a non-null value.
                    DrawLines();
                }
                else if (bindablePropertyName == CurrentlyVisibleRegionProperty.PropertyName)
                {
                    // Region changes refilter because, with CachePins, only pins inside the region
                    // are kept, and icons depend on the region's radius.
                    UpdateVisiblePinsInBackgroundSynchronized(CurrentlyVisibleRegion);
                }

                OnBasemapPropertyChanged?.Invoke(this, propertyName);
            }
            catch (Exception ex)
            {
                // Exceptions from any reaction are logged and swallowed, so setting a property
                // does not throw to the caller.
                _logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Rebuilds one polyline per trip that has coordinates, colored by IsSelected, and replaces
        /// all polylines in MapElements while keeping other elements.
        /// </summary>
        private void DrawLines()
        {
            try
            {
                var polylines = new List<Polyline>();
                if (Trips != null && Trips.Any())
                {
                    // Ordering by IsSelected puts unselected trips (false) first, so selected
                    // trips are added to MapElements last.
                    foreach (var trip in Trips.OrderBy(t => t.IsSelected))
                    {
                        // Trips with null or empty coordinates get no line.
                        var positions = trip.OriginalCoordinates?.Select(lc => new Position(lc.Latitude, lc.Longitude));

                        if (positions != null && positions.Any())
                        {
                            // Both colors come from application resources by key; the cast fails
                            // if a key resolves to something other than a Color.
                            var lineColor = trip.IsSelected ? (Color)CommonHelper.GetResource("TELRARASecondaryBrightShadesBlue") : (Color)CommonHelper.GetResource("TELRARAGrey105");

                            // Stroke width is 6 on iOS and 8 on other platforms.
                            var line = new Polyline
                            {
                                StrokeColor = lineColor,
                                StrokeWidth = Device.RuntimePlatform == "iOS" ? 6 : 8
                            };
                            line.Geopath.AddRange(positions);
                            polylines.Add(line);
                        }

                        // Runs on each loop pass with the growing list; after the last pass
                        // MapElements holds exactly the polylines of all trips with coordinates.
                        MapElements.RemoveAll(mapElement => mapElement is Polyline);
                        MapElements.AddRange(polylines);
                    }
                }
                else
                {
                    // No trips: existing polylines are removed and nothing is drawn.
                    MapElements.RemoveAll(mapElement => mapElement is Polyline);
                }
            }
            catch (Exception ex)
            {
                _logger.Error("Routes cannot be drawn.", ex);
            }
        }

        /// <summary>
        /// Axis-aligned box check with inclusive edges: a span centered on latitude 48.0 with
        /// LatitudeDegrees 0.2 accepts latitudes 47.9 to 48.1, and the same for longitude.
        /// </summary>
        private bool IsPinWithinMapSpan(CustomPin pin, MapSpan mapSpan)
        {
            var positionLat = pin.Position.Latitude;
            var positionLon = pin.Position.Longitude;

            var minLat = mapSpan.Center.Latitude - (mapSpan.LatitudeDegrees / 2);
            var maxLat = mapSpan.Center.Latitude + (mapSpan.LatitudeDegrees / 2);
            var minLon = mapSpan.Center.Longitude - (mapSpan.LongitudeDegrees / 2);
            var maxLon = mapSpan.Center.Longitude + (mapSpan.LongitudeDegrees / 2);

            return positionLat >= minLat && positionLat <= maxLat && positionLon >= minLon && positionLon <= maxLon;
        }

        /// <summary>
        /// MapDiameter times 1000 becomes the radius in metres, so MapDiameter 2 gives a 2000 m
        /// radius around CurrentPosition.
        /// </summary>
        private void MoveToRegion()
        {
            try
            {
                var newSpan = MapSpan.FromCenterAndRadius(CurrentPosition, new Distance(MapDiameter * 1000));

                // The move is queued to the main thread; the outer try cannot catch what the
                // queued action throws later, so it has its own handler.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        MoveToRegion(newSpan);

                        _initialized = true;
                    }
                    catch (Exception ex)
                    {
                        _logger.Error("Moving the map throws an exception", ex);
                    }
                });
            }
            catch (Exception ex)
            {
                _logger.Error("Cannot move to region! ", ex);
            }
        }

        /// <summary>
        /// Re-centers only for exactly one or two positions; zero or more than two leave position
        /// and diameter unchanged. Each assignment goes through OnPropertyChanged, so the map moves
        /// once for the position and again for the diameter.
        /// </summary>
        private void NavigateToPins(IList<Position> pins)
        {
            if (!NavigateToPinsEnabled)
            {
                return;
            }

            // One pin: center on it with MapDiameter 1, giving a 1000 m radius. Coordinates pass
            // through float, which drops precision.
            if (pins.Count == 1)
            {
                CurrentPosition = new Position((float)pins.First().Latitude, (float)pins.First().Longitude);
                MapDiameter = 1f;
            }
            else if (pins.Count == 2)
            {
                // Two pins: center on the midpoint, e.g. (48.0, 11.0) and (48.2, 11.4) give (48.1,
                // 11.2); a CalculateDistance result of 16000 gives MapDiameter 10.
                CurrentPosition = new Position((float)((pins[0].Latitude + pins[1].Latitude) / 2), (float)((pins[0].Longitude + pins[1].Longitude) / 2));
                var distance = MapHelper.CalculateDistance(pins[0].Latitude, pins[0].Longitude, pins[1].Latitude, pins[1].Longitude);
                MapDiameter = (float)(distance / 1600);
            }
        }

        /// <summary>
        /// Each add is only queued to the main thread, so the returned task completes once every
        /// add is queued, not once they have run. Cancellation takes effect only before the task
        /// starts and at the pauses, where Task.Delay throws OperationCanceledException to the
        /// awaiting caller.
        /// </summary>
        private Task RenderPinsInBackground(IEnumerable<Pin> pins, CancellationToken cancellationToken)
        {
            return Task.Run(async () =>
            {
                var pinsSinceDelay = 0;

                foreach (var pin in pins)
                {
                    // Pins are added in bursts of 36: the check runs before each add, so the pause
                    // comes after pinsSinceDelay reaches 36. With 100 pins that is 36, a 75 ms
                    // pause, 36, another pause, then 28.
                    if (pinsSinceDelay > DEFAULT_PINS_BEFORE_TIMEOUT)
                    {
                        await Task.Delay(DEFAULT_RENDER_TIMEOUT, cancellationToken);
                        pinsSinceDelay = 0;
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Pins.Add(pin);
                    });

                    pinsSinceDelay++;
                }
            }, cancellationToken);
        }

        /// <summary>
        /// Cancels any running pin update, then on a background task clears Pins and re-renders the
        /// filtered, prioritized pins, and may re-center on them afterwards.
        /// </summary>
        private void UpdateVisiblePinsInBackgroundSynchronized(MapSpan visibleRegion)
        {
            // Region filtering needs a region, so with CachePins a null region skips the update.
            if (visibleRegion == null && CachePins)
                return;

            _currentMapSpanRadiusInMeter = visibleRegion?.Radius.Meters ?? 0;
            // Cancelling before the replacement ensures an older run stops at its next check or
            // pause.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource = new CancellationTokenSource();
            var token = _cancellationTokenSource.Token;

            Task.Run(async () =>
            {
                try
                {
                    // Checked at start and between steps so a superseded run quits before touching
                    // Pins.
                    token.ThrowIfCancellationRequested();

                    if (PinsSource != null && Pins != null)
                    {
                        // Keeps non-null pins (inside the region when CachePins is set), writes
                        // Icon and Priority onto the CustomPin objects of PinsSource themselves,
                        // drops pins with no icon, sorts by descending priority (stable, so ties
                        // keep source order) and keeps the first 500.
                        var filteredPins = PinsSource
                            .Where(pin => (pin != null) && (!CachePins || IsPinWithinMapSpan(pin, visibleRegion)))
                            .Select(pin =>
                            {
                                // Pin information is looked up by the type of the pin's model.
                                var mapPinInformation = _mapPinInformationProvider.GetForType(pin.Model?.GetType());
                                if (mapPinInformation != null)
                                {
                                    // The icon is chosen for the current radius, so the same pin
                                    // can show different icons at different zoom levels.
                                    pin.Icon = mapPinInformation.GetIcon(visibleRegion?.Radius.Meters ?? 0);
                                    pin.Priority = mapPinInformation.Priority;
                                }
                                else
                                {
                                    // Without pin information the pin keeps bridator existing Icon. If
                                    // that is null, the next Where drops it.
                                    pin.Priority = 3;
                                }

                                return pin;
                            })
                            .Where(pin => pin.Icon != null)
                            .OrderByDescending(pin => pin.Priority)
                            .Take(MAX_PINS);

                        token.ThrowIfCancellationRequested();
                        // The clear is queued before any add, so the main thread runs it first.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Pins.Clear();
                        });

                        token.ThrowIfCancellationRequested();
                        // The query is lazy: filtering, icon assignment and sorting actually run
                        // here, while RenderPinsInBackground enumerates it on the background
                        // thread.
                        await RenderPinsInBackground(filteredPins, _cancellationTokenSource.Token);
                    }

                    // Navigation runs when scrolling is enabled or the current location is not
                    // shown.
                    if (HasScrollEnabled || !IsCurrentLocationShown)
                    {
                        token.ThrowIfCancellationRequested();
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Queued after the pin adds, so it reads the pins just rendered.
                            var validPins = Pins?.Select(x => x.Position).ToList();

                            NavigateToPins(validPins);
                        });
                    }
                }
                catch (OperationCanceledException e)
                {
                    // Cancellation by a newer update is expected and traced only.
                    _logger.Trace("Pin updated interrupted because of new map position ", e);
                }
                catch (ArgumentNullException e)
                {
                    // Also traced rather than reported as an error.
                    _logger.Trace("Pin updated interrupted because PinSource was changed in parallel", e);
                }
                catch (Exception e)
                {
                    // Any other failure is logged as an error and ends this update.
                    _logger.Error(e.Message, e);
                }
            }, token);
        }
    }
}
