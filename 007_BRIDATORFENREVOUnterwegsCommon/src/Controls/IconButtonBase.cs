using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Tappable icon that runs <see cref="Command"/>.
    /// </summary>
    public class IconButtonBase : ContentView
    {
        public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(nameof(IconSource), typeof(string), typeof(IconButtonBase));

        public static readonly BindableProperty IconSizeProperty = BindableProperty.Create(nameof(IconSize), typeof(double), typeof(IconButtonBase), 24d);

        public static readonly BindableProperty OriginalIconColorProperty = BindableProperty.Create(nameof(OriginalIconColor), typeof(string), typeof(IconButtonBase));

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(IconButtonBase));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(IconButtonBase));

        /// <summary>
        /// The icon source.
        /// </summary>
        public string IconSource
        {
            get => (string)GetValue(IconSourceProperty);
            set => SetValue(IconSourceProperty, value);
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
        /// The colour in the SVG that is replaced.
        /// </summary>
        public string OriginalIconColor
        {
            get => (string)GetValue(OriginalIconColorProperty);
            set => SetValue(OriginalIconColorProperty, value);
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
        public IconButtonBase()
        {
            var icon = new CustomImage();
            icon.SetBinding(CustomImage.IconSourceProperty, new Binding(nameof(IconSource), source: this));
            icon.SetBinding(CustomImage.OldColorProperty, new Binding(nameof(OriginalIconColor), source: this));
            icon.SetBinding(WidthRequestProperty, new Binding(nameof(IconSize), source: this));
            icon.SetBinding(HeightRequestProperty, new Binding(nameof(IconSize), source: this));
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => Command?.Execute(CommandParameter);
            GestureRecognizers.Add(tap);
            Content = icon;
        }
    }
}
