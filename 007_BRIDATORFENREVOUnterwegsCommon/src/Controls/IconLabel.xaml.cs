/*
 * Wraps a label and an icon control, both declared in the XAML part as _label and _icon, behind
 * six bindable properties whose values are copied onto those inner controls. Each property setter
 * returns early on an unchanged value, stores the new one with SetValue and then raises change
 * notification. The OnPropertyChanged override matches the property name and copies the current
 * value onto the matching inner control. Because copying happens there rather than in
 * property-changed callbacks, values set by bindings or styles through SetValue are forwarded as
 * well.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IconLabel : ContentView
    {
        /// <summary>
        /// All six properties default to two-way binding, so a binding declared without a mode also
        /// writes back to bridator source.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(
                nameof(TextColor),
                typeof(Color),
                typeof(IconLabel),
                null,
                BindingMode.TwoWay
            );

        /// <summary>
        /// Becomes the Style of the inner label, so it is applied separately from TextColor, which
        /// is set on the label directly.
        /// </summary>
        public static readonly BindableProperty TextStyleProperty =
            BindableProperty.Create(
                nameof(TextStyle),
                typeof(Style),
                typeof(IconLabel),
                null,
                BindingMode.TwoWay
            );

        /// <summary>
        /// Unlike TextStyle, this style goes to the icon control, not to the label.
        /// </summary>
        public static readonly BindableProperty FramedIconStyleProperty =
            BindableProperty.Create(
                nameof(FramedIconStyle),
                typeof(Style),
                typeof(IconLabel),
                null,
                BindingMode.TwoWay
            );

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(
                nameof(Text),
                typeof(string),
                typeof(IconLabel),
                null,
                BindingMode.TwoWay
            );

        public static readonly BindableProperty IconSourceProperty =
            BindableProperty.Create(
                nameof(IconSource),
                typeof(string),
                typeof(IconLabel),
                null,
                BindingMode.TwoWay
            );

        public static readonly BindableProperty IconOldColorProperty =
            BindableProperty.Create(
                nameof(IconOldColor),
                typeof(string),
                typeof(IconLabel),
                null,
                BindingMode.TwoWay
            );

        public IconLabel()
        {
            // Must run before any forwarding, because it creates _label and _icon, which
            // OnPropertyChanged dereferences.
            InitializeComponent();
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set
            {
                if (TextColor == value)
                {
                    return;
                }

                SetValue(TextColorProperty, value);
                // SetValue raises notification itself when the stored value changes, so the
                // override can see this name twice for one assignment; each pass only reassigns
                // the same value.
                OnPropertyChanged(nameof(TextColor));
            }
        }

        public Style TextStyle
        {
            get => (Style)GetValue(TextStyleProperty);
            set
            {
                // Static Equals accepts null on either side, so clearing a style that was never
                // set returns early.
                if (Equals(TextStyle, value))
                {
                    return;
                }

                SetValue(TextStyleProperty, value);
                OnPropertyChanged(nameof(TextStyle));
            }
        }

        public Style FramedIconStyle
        {
            get => (Style)GetValue(FramedIconStyleProperty);
            set
            {
                if (Equals(FramedIconStyle, value))
                {
                    return;
                }

                SetValue(FramedIconStyleProperty, value);
                OnPropertyChanged(nameof(FramedIconStyle));
            }
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                // String equality compares contents, so assigning equal text, or null over null,
                // raises no notification.
                if (Text == value)
                {
                    return;
                }

                SetValue(TextProperty, value);
                OnPropertyChanged(nameof(Text));
            }
        }

        public string IconSource
        {
            get => (string)GetValue(IconSourceProperty);
            set
            {
                if (IconSource == value)
                {
                    return;
                }

                SetValue(IconSourceProperty, value);
                OnPropertyChanged(nameof(IconSource));
            }
        }

		public string IconOldColor
		{
            get => (string)GetValue(IconOldColorProperty);
            set
            {
                if (IconOldColor == value)
                {
                    return;
                }

                SetValue(IconOldColorProperty, value);
                OnPropertyChanged(nameof(IconOldColor));
            }
		}

        /// <summary>
        /// Receives names both from SetValue and from the setters' explicit calls; names of
        /// inherited properties match no branch and get only base handling.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Base handling runs first so listeners of PropertyChanged are notified before the
            // inner controls are updated.
            base.OnPropertyChanged(propertyName);

            if (propertyName == TextColorProperty.PropertyName)
            {
                // For example, a binding that sets Red calls SetValue, this runs with "TextColor",
                // and the label turns red.
                _label.TextColor = TextColor;
            }
            else if (propertyName == TextStyleProperty.PropertyName)
            {
                _label.Style = TextStyle;
            }
            else if (propertyName == FramedIconStyleProperty.PropertyName)
            {
                _icon.Style = FramedIconStyle;
            }
            else if (propertyName == TextProperty.PropertyName)
            {
                _label.Text = Text;
            }
            else if (propertyName == IconSourceProperty.PropertyName)
            {
                // The icon receives the raw source string and does bridator own conversion.
                _icon.IconSource = IconSource;
			}
            else if (propertyName == IconOldColorProperty.PropertyName)
            {
                // Passed through as a string, without conversion here.
                _icon.IconOldColor = IconOldColor;
			}
        }
    }
}
