using System;
using System.Collections;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Tappable icon whose colour <see cref="IconOldColor"/> is replaced by the style's <see cref="IconNewColor"/>.
    /// </summary>
    public class IconButton : TappableIconView
    {
        public static readonly BindableProperty IconOldColorProperty = BindableProperty.Create(nameof(IconOldColor), typeof(string), typeof(IconButton));

        public static readonly BindableProperty IconNewColorProperty = BindableProperty.Create(nameof(IconNewColor), typeof(Color), typeof(IconButton));

        /// <summary>
        /// The icon old color.
        /// </summary>
        public string IconOldColor
        {
            get => (string)GetValue(IconOldColorProperty);
            set => SetValue(IconOldColorProperty, value);
        }

        /// <summary>
        /// The icon new color.
        /// </summary>
        public Color IconNewColor
        {
            get => (Color)GetValue(IconNewColorProperty);
            set => SetValue(IconNewColorProperty, value);
        }

        /// <summary>
        /// The icon.
        /// </summary>
        protected readonly CustomImage _icon;

        /// <summary>
        /// Builds the icon.
        /// </summary>
        public IconButton()
        {
            _icon = new CustomImage { WidthRequest = 24, HeightRequest = 24 };
            _icon.SetBinding(CustomImage.IconSourceProperty, new Binding(nameof(IconSource), source: this));
            _icon.SetBinding(CustomImage.OldColorProperty, new Binding(nameof(IconOldColor), source: this));
            _icon.SetBinding(CustomImage.NewColorProperty, new Binding(nameof(IconNewColor), source: this));
            Content = _icon;
        }
    }
}
