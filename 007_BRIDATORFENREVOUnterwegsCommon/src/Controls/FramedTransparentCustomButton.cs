using System;
using System.Collections;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Framed button with a transparent background, a text and an icon; a tap runs <see cref="Command"/>.
    /// </summary>
    public class FramedTransparentCustomButton : TappableIconView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(FramedTransparentCustomButton));

        /// <summary>
        /// The text.
        /// </summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// Builds the frame with the icon and the label.
        /// </summary>
        public FramedTransparentCustomButton()
        {
            var icon = new CustomImage { WidthRequest = 20, HeightRequest = 20 };
            icon.SetBinding(CustomImage.IconSourceProperty, new Binding(nameof(IconSource), source: this));
            var label = new Label();
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            Content = new Frame
            {
                BackgroundColor = Color.Transparent,
                HasShadow = false,
                Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { icon, label } }
            };
        }
    }
}
