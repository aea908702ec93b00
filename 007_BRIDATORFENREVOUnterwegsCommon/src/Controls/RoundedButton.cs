using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Round button with an icon; a tap runs <see cref="Command"/> and raises <see cref="Clicked"/>.
    /// </summary>
    public class RoundedButton : ContentView
    {
        public static readonly BindableProperty DiameterProperty = BindableProperty.Create(nameof(Diameter), typeof(double), typeof(RoundedButton), 48d);

        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(RoundedButton), Color.Default);

        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(RoundedButton), Color.Default);

        public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(nameof(IconSource), typeof(string), typeof(RoundedButton));

        public static readonly BindableProperty IconSizeProperty = BindableProperty.Create(nameof(IconSize), typeof(double), typeof(RoundedButton), 24d);

        public static readonly BindableProperty IconMarginProperty = BindableProperty.Create(nameof(IconMargin), typeof(Thickness), typeof(RoundedButton));

        public static readonly BindableProperty IconOldColorProperty = BindableProperty.Create(nameof(IconOldColor), typeof(string), typeof(RoundedButton));

        public static readonly BindableProperty IconNewColorProperty = BindableProperty.Create(nameof(IconNewColor), typeof(Color), typeof(RoundedButton));

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(RoundedButton));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(RoundedButton));

        /// <summary>
        /// Raised after each tap.
        /// </summary>
        public event EventHandler Clicked;

        /// <summary>
        /// The diameter.
        /// </summary>
        public double Diameter
        {
            get => (double)GetValue(DiameterProperty);
            set => SetValue(DiameterProperty, value);
        }

        /// <summary>
        /// The color.
        /// </summary>
        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        /// <summary>
        /// The border color.
        /// </summary>
        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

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
        /// The icon margin.
        /// </summary>
        public Thickness IconMargin
        {
            get => (Thickness)GetValue(IconMarginProperty);
            set => SetValue(IconMarginProperty, value);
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
        /// Round frame that holds the icon.
        /// </summary>
        protected readonly Frame _circle;

        /// <summary>
        /// Builds the round frame with the icon and the tap handler.
        /// </summary>
        public RoundedButton()
        {
            var icon = new CustomImage();
            icon.SetBinding(CustomImage.IconSourceProperty, new Binding(nameof(IconSource), source: this));
            icon.SetBinding(WidthRequestProperty, new Binding(nameof(IconSize), source: this));
            icon.SetBinding(HeightRequestProperty, new Binding(nameof(IconSize), source: this));
            icon.SetBinding(MarginProperty, new Binding(nameof(IconMargin), source: this));
            icon.SetBinding(CustomImage.OldColorProperty, new Binding(nameof(IconOldColor), source: this));
            icon.SetBinding(CustomImage.NewColorProperty, new Binding(nameof(IconNewColor), source: this));
            _circle = new Frame { Padding = 0, HasShadow = false, Content = icon };
            _circle.SetBinding(BackgroundColorProperty, new Binding(nameof(Color), source: this));
            _circle.SetBinding(Frame.BorderColorProperty, new Binding(nameof(BorderColor), source: this));
            _circle.SetBinding(WidthRequestProperty, new Binding(nameof(Diameter), source: this));
            _circle.SetBinding(HeightRequestProperty, new Binding(nameof(Diameter), source: this));
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                Command?.Execute(CommandParameter);
                Clicked?.Invoke(this, EventArgs.Empty);
            };
            GestureRecognizers.Add(tap);
            Content = _circle;
        }

        /// <summary>
        /// Keeps the frame round.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == DiameterProperty.PropertyName)
            {
                _circle.CornerRadius = (float)(Diameter / 2);
            }
        }
    }
}
