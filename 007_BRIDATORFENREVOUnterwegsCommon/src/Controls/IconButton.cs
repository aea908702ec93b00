using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Tappable icon whose colour <see cref="IconOldColor"/> is replaced by the style's <see cref="IconNewColor"/>.
    /// </summary>
    public class IconButton : ContentView
    {
        public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(nameof(IconSource), typeof(string), typeof(IconButton));

        public static readonly BindableProperty IconOldColorProperty = BindableProperty.Create(nameof(IconOldColor), typeof(string), typeof(IconButton));

        public static readonly BindableProperty IconNewColorProperty = BindableProperty.Create(nameof(IconNewColor), typeof(Color), typeof(IconButton));

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(IconButton));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(IconButton));

        /// <summary>
        /// The icon source.
        /// </summary>
        public string IconSource
        {
            get => (string)GetValue(IconSourceProperty);
            set => SetValue(IconSourceProperty, value);
        }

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
        /// The command.
        /// </summary>
        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// The command parameter.
        /// </summary>
        public object CommandParameter
        {
            get => (object)GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        /// <summary>
        /// Builds the icon and its tap handler.
        /// </summary>
        public IconButton()
        {
            var icon = new CustomImage { WidthRequest = 24, HeightRequest = 24 };
            icon.SetBinding(CustomImage.IconSourceProperty, new Binding(nameof(IconSource), source: this));
            icon.SetBinding(CustomImage.OldColorProperty, new Binding(nameof(IconOldColor), source: this));
            icon.SetBinding(CustomImage.NewColorProperty, new Binding(nameof(IconNewColor), source: this));
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => Command?.Execute(CommandParameter);
            GestureRecognizers.Add(tap);
            Content = icon;
        }
    }
}
