// Stands in for Xamarin.Forms.Maps.Map and MapType.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// Map view: holds its pins and map elements and the region it shows, which
    /// <see cref="MoveToRegion"/> sets.
    /// </summary>
    public class Map : View
    {
        /// <summary>Bindable <see cref="MapType"/>.</summary>
        public static readonly BindableProperty MapTypeProperty =
            BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(Map), MapType.Street);

        /// <summary>Bindable <see cref="HasScrollEnabled"/>.</summary>
        public static readonly BindableProperty HasScrollEnabledProperty =
            BindableProperty.Create(nameof(HasScrollEnabled), typeof(bool), typeof(Map), true);

        /// <summary>Bindable <see cref="HasZoomEnabled"/>.</summary>
        public static readonly BindableProperty HasZoomEnabledProperty =
            BindableProperty.Create(nameof(HasZoomEnabled), typeof(bool), typeof(Map), true);

        private MapSpan _visibleRegion;

        /// <summary>
        /// Creates a map that shows no region yet.
        /// </summary>
        public Map()
        {
        }

        /// <summary>
        /// Creates a map showing <paramref name="region"/>.
        /// </summary>
        public Map(MapSpan region)
        {
            _visibleRegion = region;
        }

        /// <summary>The pins on the map.</summary>
        public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();

        /// <summary>The lines and shapes drawn on the map.</summary>
        public IList<MapElement> MapElements { get; } = new ObservableCollection<MapElement>();

        /// <summary>The region shown.</summary>
        public MapSpan VisibleRegion
        {
            get => _visibleRegion;
            private set
            {
                _visibleRegion = value;
                OnPropertyChanged();
            }
        }

        /// <summary>Street, satellite or hybrid imagery.</summary>
        public MapType MapType
        {
            get => (MapType)GetValue(MapTypeProperty);
            set => SetValue(MapTypeProperty, value);
        }

        /// <summary>Whether the user can pan the map.</summary>
        public bool HasScrollEnabled
        {
            get => (bool)GetValue(HasScrollEnabledProperty);
            set => SetValue(HasScrollEnabledProperty, value);
        }

        /// <summary>Whether the user can zoom the map.</summary>
        public bool HasZoomEnabled
        {
            get => (bool)GetValue(HasZoomEnabledProperty);
            set => SetValue(HasZoomEnabledProperty, value);
        }

        /// <summary>
        /// Shows <paramref name="mapSpan"/>: it becomes <see cref="VisibleRegion"/>.
        /// </summary>
        public void MoveToRegion(MapSpan mapSpan)
        {
            VisibleRegion = mapSpan;
        }
    }

    /// <summary>
    /// Imagery of a map.
    /// </summary>
    public enum MapType
    {
        /// <summary>Street map.</summary>
        Street,
        /// <summary>Satellite images.</summary>
        Satellite,
        /// <summary>Satellite images with streets.</summary>
        Hybrid
    }
}
