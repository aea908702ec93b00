using System;
using System.Collections;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Link text with an optional icon; a tap runs <see cref="Command"/>.
    /// </summary>
    public class HyperLinkButton : TextButtonBase
    {
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(HyperLinkButton), Color.Default);

        public static readonly BindableProperty TextMarginProperty = BindableProperty.Create(nameof(TextMargin), typeof(Thickness), typeof(HyperLinkButton));

        public static readonly BindableProperty IconSizeProperty = BindableProperty.Create(nameof(IconSize), typeof(double), typeof(HyperLinkButton), 16d);

        public static readonly BindableProperty IconStyleProperty = BindableProperty.Create(nameof(IconStyle), typeof(Style), typeof(HyperLinkButton));

        /// <summary>
        /// The text color.
        /// </summary>
        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        /// <summary>
        /// The text margin.
        /// </summary>
        public Thickness TextMargin
        {
            get => (Thickness)GetValue(TextMarginProperty);
            set => SetValue(TextMarginProperty, value);
        }

        /// <summary>
        /// The icon size.
        /// </summary>
        public double IconSize
        {
            get => (double)GetValue(IconSizeProperty);
            set => SetValue(IconSizeProperty, value);
        }

        /// <summary>
        /// The icon style.
        /// </summary>
        public Style IconStyle
        {
            get => (Style)GetValue(IconStyleProperty);
            set => SetValue(IconStyleProperty, value);
        }

        /// <summary>
        /// Builds the label and the icon.
        /// </summary>
        public HyperLinkButton()
        {
            var label = CreateLabel();
            label.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
            label.SetBinding(MarginProperty, new Binding(nameof(TextMargin), source: this));
            var icon = new CustomImage();
            icon.SetBinding(CustomImage.IconSourceProperty, new Binding(nameof(IconSource), source: this));
            icon.SetBinding(WidthRequestProperty, new Binding(nameof(IconSize), source: this));
            icon.SetBinding(HeightRequestProperty, new Binding(nameof(IconSize), source: this));
            icon.SetBinding(StyleProperty, new Binding(nameof(IconStyle), source: this));
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { label, icon } };
        }
    }
}
