using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Round icon button with a text beside or below it. <see cref="IsActive"/> switches between
    /// <see cref="ActiveStyle"/> and <see cref="DefaultStyle"/>.
    /// </summary>
    public class RoundedButtonWithLabel : RoundedButton
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(RoundedButtonWithLabel));

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(RoundedButtonWithLabel), Color.Default);

        public static readonly BindableProperty TextOrientationProperty = BindableProperty.Create(nameof(TextOrientation), typeof(StackOrientation), typeof(RoundedButtonWithLabel), StackOrientation.Vertical);

        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(RoundedButtonWithLabel));

        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(RoundedButtonWithLabel));

        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(RoundedButtonWithLabel), -1d);

        public static readonly BindableProperty IsActiveProperty = BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(RoundedButtonWithLabel));

        public static readonly BindableProperty ActiveStyleProperty = BindableProperty.Create(nameof(ActiveStyle), typeof(Style), typeof(RoundedButtonWithLabel));

        public static readonly BindableProperty DefaultStyleProperty = BindableProperty.Create(nameof(DefaultStyle), typeof(Style), typeof(RoundedButtonWithLabel));

        /// <summary>
        /// The text.
        /// </summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// The text color.
        /// </summary>
        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        /// <summary>
        /// The text orientation.
        /// </summary>
        public StackOrientation TextOrientation
        {
            get => (StackOrientation)GetValue(TextOrientationProperty);
            set => SetValue(TextOrientationProperty, value);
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
        /// The font family.
        /// </summary>
        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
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
        /// The is active.
        /// </summary>
        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        /// <summary>
        /// The active style.
        /// </summary>
        public Style ActiveStyle
        {
            get => (Style)GetValue(ActiveStyleProperty);
            set => SetValue(ActiveStyleProperty, value);
        }

        /// <summary>
        /// The default style.
        /// </summary>
        public Style DefaultStyle
        {
            get => (Style)GetValue(DefaultStyleProperty);
            set => SetValue(DefaultStyleProperty, value);
        }

        /// <summary>
        /// Puts the label next to the round frame.
        /// </summary>
        public RoundedButtonWithLabel()
        {
            var label = new Label { HorizontalOptions = LayoutOptions.Center };
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            label.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
            label.SetBinding(Label.FontAttributesProperty, new Binding(nameof(FontAttributes), source: this));
            label.SetBinding(Label.FontFamilyProperty, new Binding(nameof(FontFamily), source: this));
            label.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize), source: this));
            var layout = new StackLayout { Children = { _circle, label } };
            layout.SetBinding(StackLayout.OrientationProperty, new Binding(nameof(TextOrientation), source: this));
            Content = layout;
        }

        /// <summary>
        /// Applies the active or default style when <see cref="IsActive"/> or the styles change.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == IsActiveProperty.PropertyName
                || propertyName == ActiveStyleProperty.PropertyName
                || propertyName == DefaultStyleProperty.PropertyName)
            {
                var style = IsActive ? ActiveStyle : DefaultStyle;
                if (style != null)
                {
                    Style = style;
                }
            }
        }
    }
}
