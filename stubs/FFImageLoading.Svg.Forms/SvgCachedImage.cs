// Stands in for FFImageLoading.Svg.Forms.SvgCachedImage.
using System.Collections.Generic;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    /// <summary>
    /// Cached image for SVG sources, whose text replacements (<see cref="ReplaceStringMap"/>) are
    /// applied to the SVG before it is drawn.
    /// </summary>
    public class SvgCachedImage : CachedImage
    {
        /// <summary>Bindable <see cref="ReplaceStringMap"/>.</summary>
        public static readonly BindableProperty ReplaceStringMapProperty =
            BindableProperty.Create(nameof(ReplaceStringMap), typeof(Dictionary<string, string>), typeof(SvgCachedImage),
                defaultValueCreator: _ => new Dictionary<string, string>());

        /// <summary>
        /// Texts replaced in the SVG source (key by value) before drawing, none at first; a new
        /// dictionary draws the image again.
        /// </summary>
        public Dictionary<string, string> ReplaceStringMap
        {
            get => (Dictionary<string, string>)GetValue(ReplaceStringMapProperty);
            set => SetValue(ReplaceStringMapProperty, value);
        }
    }
}
