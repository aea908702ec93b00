using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Message with a caption, a text, a logo and a link button that runs
    /// <see cref="LinkButtonCommand"/>.
    /// </summary>
    public class MessageBox : ContentView
    {
        public static readonly BindableProperty CaptionIconSourceProperty = BindableProperty.Create(nameof(CaptionIconSource), typeof(string), typeof(MessageBox));

        public static readonly BindableProperty CaptionTextProperty = BindableProperty.Create(nameof(CaptionText), typeof(string), typeof(MessageBox));

        public static readonly BindableProperty MessageTextProperty = BindableProperty.Create(nameof(MessageText), typeof(string), typeof(MessageBox));

        public static readonly BindableProperty LogoIconProperty = BindableProperty.Create(nameof(LogoIcon), typeof(string), typeof(MessageBox));

        public static readonly BindableProperty LinkButtonTextProperty = BindableProperty.Create(nameof(LinkButtonText), typeof(string), typeof(MessageBox));

        public static readonly BindableProperty LinkButtonCommandProperty = BindableProperty.Create(nameof(LinkButtonCommand), typeof(ICommand), typeof(MessageBox));

        public static readonly BindableProperty LinkButtonCommandParameterProperty = BindableProperty.Create(nameof(LinkButtonCommandParameter), typeof(object), typeof(MessageBox));

        public static readonly BindableProperty ShowCloseButtonProperty = BindableProperty.Create(nameof(ShowCloseButton), typeof(bool), typeof(MessageBox));

        /// <summary>
        /// The caption icon source.
        /// </summary>
        public string CaptionIconSource
        {
            get => (string)GetValue(CaptionIconSourceProperty);
            set => SetValue(CaptionIconSourceProperty, value);
        }

        /// <summary>
        /// The caption text.
        /// </summary>
        public string CaptionText
        {
            get => (string)GetValue(CaptionTextProperty);
            set => SetValue(CaptionTextProperty, value);
        }

        /// <summary>
        /// The message text.
        /// </summary>
        public string MessageText
        {
            get => (string)GetValue(MessageTextProperty);
            set => SetValue(MessageTextProperty, value);
        }

        /// <summary>
        /// The logo icon.
        /// </summary>
        public string LogoIcon
        {
            get => (string)GetValue(LogoIconProperty);
            set => SetValue(LogoIconProperty, value);
        }

        /// <summary>
        /// The link button text.
        /// </summary>
        public string LinkButtonText
        {
            get => (string)GetValue(LinkButtonTextProperty);
            set => SetValue(LinkButtonTextProperty, value);
        }

        /// <summary>
        /// The link button command.
        /// </summary>
        public ICommand LinkButtonCommand
        {
            get => (ICommand)GetValue(LinkButtonCommandProperty);
            set => SetValue(LinkButtonCommandProperty, value);
        }

        /// <summary>
        /// The link button command parameter.
        /// </summary>
        public object LinkButtonCommandParameter
        {
            get => GetValue(LinkButtonCommandParameterProperty);
            set => SetValue(LinkButtonCommandParameterProperty, value);
        }

        /// <summary>
        /// The show close button.
        /// </summary>
        public bool ShowCloseButton
        {
            get => (bool)GetValue(ShowCloseButtonProperty);
            set => SetValue(ShowCloseButtonProperty, value);
        }

        /// <summary>
        /// Builds the caption, the text, the logo and the link.
        /// </summary>
        public MessageBox()
        {
            var captionIcon = new CustomImage { WidthRequest = 24, HeightRequest = 24 };
            captionIcon.SetBinding(CustomImage.IconSourceProperty, new Binding(nameof(CaptionIconSource), source: this));
            var caption = new Label();
            caption.SetBinding(Label.TextProperty, new Binding(nameof(CaptionText), source: this));
            var message = new Label();
            message.SetBinding(Label.TextProperty, new Binding(nameof(MessageText), source: this));
            var logo = new CustomImage();
            logo.SetBinding(CustomImage.IconSourceProperty, new Binding(nameof(LogoIcon), source: this));
            var link = new Label();
            link.SetBinding(Label.TextProperty, new Binding(nameof(LinkButtonText), source: this));
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => LinkButtonCommand?.Execute(LinkButtonCommandParameter);
            link.GestureRecognizers.Add(tap);
            Content = new StackLayout
            {
                Children =
                {
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { captionIcon, caption } },
                    message,
                    logo,
                    link
                }
            };
        }
    }
}
