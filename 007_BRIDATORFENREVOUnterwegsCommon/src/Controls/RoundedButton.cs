using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Round button with an icon; a tap runs <see cref="Command"/> and raises <see cref="Clicked"/>.
    /// </summary>
    public class RoundedButton : IconButton
    {
        public static readonly BindableProperty DiameterProperty = BindableProperty.Create(nameof(Diameter), typeof(double), typeof(RoundedButton), 48d);

        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(RoundedButton), Color.Default);

        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(RoundedButton), Color.Default);

        public static readonly BindableProperty IconSizeProperty = BindableProperty.Create(nameof(IconSize), typeof(double), typeof(RoundedButton), 24d);

        public static readonly BindableProperty IconMarginProperty = BindableProperty.Create(nameof(IconMargin), typeof(Thickness), typeof(RoundedButton));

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
        /// Round frame that holds the icon.
        /// </summary>
        protected readonly Frame _circle;

        /// <summary>
        /// Puts the icon, sized by <see cref="IconSize"/>, into the round frame.
        /// </summary>
        public RoundedButton()
        {
            _icon.SetBinding(WidthRequestProperty, new Binding(nameof(IconSize), source: this));
            _icon.SetBinding(HeightRequestProperty, new Binding(nameof(IconSize), source: this));
            _icon.SetBinding(MarginProperty, new Binding(nameof(IconMargin), source: this));
            _circle = new Frame { Padding = 0, HasShadow = false };
            _circle.SetBinding(BackgroundColorProperty, new Binding(nameof(Color), source: this));
            _circle.SetBinding(Frame.BorderColorProperty, new Binding(nameof(BorderColor), source: this));
            _circle.SetBinding(WidthRequestProperty, new Binding(nameof(Diameter), source: this));
            _circle.SetBinding(HeightRequestProperty, new Binding(nameof(Diameter), source: this));
            // Swapping the content takes the icon out of this view; only then does it go into the
            // frame, so that the frame stays its parent.
            Content = _circle;
            _circle.Content = _icon;
        }

        /// <summary>
        /// Runs <see cref="Command"/>, then raises <see cref="Clicked"/>.
        /// </summary>
        protected override void OnTapped()
        {
            base.OnTapped();
            Clicked?.Invoke(this, EventArgs.Empty);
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
