using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Information text with an image and an optional link that runs <see cref="LinkCommand"/>.
    /// </summary>
    public class InformationBoxIconLink : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(InformationBoxIconLink));

        public static readonly BindableProperty TextMarginProperty = BindableProperty.Create(nameof(TextMargin), typeof(Thickness), typeof(InformationBoxIconLink));

        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(string), typeof(InformationBoxIconLink));

        public static readonly BindableProperty ImageOrientationProperty = BindableProperty.Create(nameof(ImageOrientation), typeof(string), typeof(InformationBoxIconLink));

        public static readonly BindableProperty LinkTextProperty = BindableProperty.Create(nameof(LinkText), typeof(string), typeof(InformationBoxIconLink));

        public static readonly BindableProperty LinkCommandProperty = BindableProperty.Create(nameof(LinkCommand), typeof(ICommand), typeof(InformationBoxIconLink));

        public static readonly BindableProperty LinkOrientationProperty = BindableProperty.Create(nameof(LinkOrientation), typeof(string), typeof(InformationBoxIconLink));

        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(InformationBoxIconLink), -1d);

        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(InformationBoxIconLink));

        /// <summary>
        /// The text.
        /// </summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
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
        /// The image source.
        /// </summary>
        public string ImageSource
        {
            get => (string)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        /// <summary>
        /// Where the image stands beside the text (Left, Right, Top, ...).
        /// </summary>
        public string ImageOrientation
        {
            get => (string)GetValue(ImageOrientationProperty);
            set => SetValue(ImageOrientationProperty, value);
        }

        /// <summary>
        /// The link text.
        /// </summary>
        public string LinkText
        {
            get => (string)GetValue(LinkTextProperty);
            set => SetValue(LinkTextProperty, value);
        }

        /// <summary>
        /// The link command.
        /// </summary>
        public ICommand LinkCommand
        {
            get => (ICommand)GetValue(LinkCommandProperty);
            set => SetValue(LinkCommandProperty, value);
        }

        /// <summary>
        /// Where the link stands (Left, Right, ...).
        /// </summary>
        public string LinkOrientation
        {
            get => (string)GetValue(LinkOrientationProperty);
            set => SetValue(LinkOrientationProperty, value);
        }

        /// <summary>
        /// The font size of the text; -1 keeps the default.
        /// </summary>
        [Xamarin.Forms.TypeConverter(typeof(FontSizeConverter))]
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        /// <summary>
        /// The font attributes of the text.
        /// </summary>
        [Xamarin.Forms.TypeConverter(typeof(FontAttributesConverter))]
        public FontAttributes FontAttributes
        {
            get => (FontAttributes)GetValue(FontAttributesProperty);
            set => SetValue(FontAttributesProperty, value);
        }

        /// <summary>
        /// Builds the image, the text and the link.
        /// </summary>
        public InformationBoxIconLink()
        {
            var image = new CustomImage { WidthRequest = 48, HeightRequest = 48 };
            image.SetBinding(CustomImage.IconSourceProperty, new Binding(nameof(ImageSource), source: this));
            var text = new Label { TextType = TextType.Html };
            text.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            text.SetBinding(MarginProperty, new Binding(nameof(TextMargin), source: this));
            text.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize), source: this));
            text.SetBinding(Label.FontAttributesProperty, new Binding(nameof(FontAttributes), source: this));
            var link = new Label();
            link.SetBinding(Label.TextProperty, new Binding(nameof(LinkText), source: this));
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => LinkCommand?.Execute(null);
            link.GestureRecognizers.Add(tap);
            Content = new StackLayout { Children = { image, text, link } };
        }
    }
}
