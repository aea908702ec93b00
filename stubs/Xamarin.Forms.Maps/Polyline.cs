// Stands in for Xamarin.Forms.Maps.MapElement and Polyline.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// A line or shape drawn on a map.
    /// </summary>
    public abstract class MapElement : Element
    {
        /// <summary>Bindable <see cref="StrokeColor"/>.</summary>
        public static readonly BindableProperty StrokeColorProperty =
            BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(MapElement), Color.Default);

        /// <summary>Bindable <see cref="StrokeWidth"/>.</summary>
        public static readonly BindableProperty StrokeWidthProperty =
            BindableProperty.Create(nameof(StrokeWidth), typeof(float), typeof(MapElement), 5f);

        /// <summary>Colour of the outline.</summary>
        public Color StrokeColor
        {
            get => (Color)GetValue(StrokeColorProperty);
            set => SetValue(StrokeColorProperty, value);
        }

        /// <summary>Width of the outline.</summary>
        public float StrokeWidth
        {
            get => (float)GetValue(StrokeWidthProperty);
            set => SetValue(StrokeWidthProperty, value);
        }
    }

    /// <summary>
    /// A line through the positions of <see cref="Geopath"/>.
    /// </summary>
    public class Polyline : MapElement
    {
        /// <summary>The positions the line runs through, in order.</summary>
        public IList<Position> Geopath { get; } = new ObservableCollection<Position>();
    }
}
