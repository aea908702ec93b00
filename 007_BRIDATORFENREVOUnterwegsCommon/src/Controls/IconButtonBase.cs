using System;
using System.Collections;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Tappable icon that runs <see cref="Command"/>.
    /// </summary>
    public class IconButtonBase : TappableIconView
    {
        public static readonly BindableProperty IconSizeProperty = BindableProperty.Create(nameof(IconSize), typeof(double), typeof(IconButtonBase), 24d);

        public static readonly BindableProperty OriginalIconColorProperty = BindableProperty.Create(nameof(OriginalIconColor), typeof(string), typeof(IconButtonBase));

        /// <summary>
        /// The icon size.
        /// </summary>
        public double IconSize
        {
            get => (double)GetValue(IconSizeProperty);
            set => SetValue(IconSizeProperty, value);
        }

        /// <summary>
        /// The colour in the SVG that is replaced.
        /// </summary>
        public string OriginalIconColor
        {
            get => (string)GetValue(OriginalIconColorProperty);
            set => SetValue(OriginalIconColorProperty, value);
        }

        /// <summary>
        /// Builds the icon.
        /// </summary>
        public IconButtonBase()
        {
            var icon = new CustomImage();
            icon.SetBinding(CustomImage.IconSourceProperty, new Binding(nameof(IconSource), source: this));
            icon.SetBinding(CustomImage.OldColorProperty, new Binding(nameof(OriginalIconColor), source: this));
            icon.SetBinding(WidthRequestProperty, new Binding(nameof(IconSize), source: this));
            icon.SetBinding(HeightRequestProperty, new Binding(nameof(IconSize), source: this));
            Content = icon;
        }
    }
}
