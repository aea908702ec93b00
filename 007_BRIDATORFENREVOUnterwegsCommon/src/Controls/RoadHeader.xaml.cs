/*
 * Renders a road title header whose sign frame, colours and warning and message counters are
 * driven by bindable properties. Each property setter skips an unchanged value, stores a new one
 * through SetValue, and then raises OnPropertyChanged under the property's own name. The
 * OnPropertyChanged override checks that name and updates the named visual elements directly. Hex
 * colour strings are parsed there into the Color properties. Each counter stack depends on both
 * its count and ShowMessageAmountIcons, so a change to either recomputes its visibility.
 */
#nullable enable
using System.Runtime.CompilerServices;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Componente para el título de la vía
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoadHeader : ContentView
    {
        /// <summary>
        /// Declared OneWay, so values flow from the binding source into the control; the count is
        /// cast back to int in the getter and compared with zero in the override.
        /// </summary>
        public static readonly BindableProperty MessageAmountProperty = 
            BindableProperty.Create(nameof(MessageAmount), typeof(int), typeof(RoadHeader), null, BindingMode.OneWay);
        public int MessageAmount
        {
            get => (int)GetValue(MessageAmountProperty);
            set
            {
                // An equal value returns early, so a repeated assignment raises no change
                // notification and does not touch the counter views.
                if (MessageAmount == value)
                    return;

                SetValue(MessageAmountProperty, value);
                // With no argument, CallerMemberName passes "MessageAmount", which equals
                // MessageAmountProperty.PropertyName because the property was created with nameof,
                // so the override's matching branch runs.
                OnPropertyChanged();
            }
        }


        public static readonly BindableProperty NameProperty = 
            BindableProperty.Create(nameof(Name), typeof(string), typeof(RoadHeader), default(string), BindingMode.OneWay);
        public string Name
        {
            get => (string)GetValue(NameProperty);
            set
            {
                // Ordinal comparison: names that differ only in letter case count as a change and
                // are stored.
                if (string.Equals(Name, value, System.StringComparison.Ordinal))
                    return;

                SetValue(NameProperty, value);
                OnPropertyChanged();
            }
        }


        public static readonly BindableProperty ShapeProperty =
           BindableProperty.Create(nameof(Shape), typeof(string), typeof(RoadHeader), default(string), BindingMode.OneWay);
        public string Shape
        {
            get => (string)GetValue(ShapeProperty);
            set
            {
                // The override matches this text against the exact, case-sensitive "square"; any
                // other non-null value, such as "Square", selects RoadSignHex instead.
                if (string.Equals(Shape, value, System.StringComparison.Ordinal))
                    return;

                SetValue(ShapeProperty, value);
                OnPropertyChanged();
            }
        }


        public static readonly BindableProperty ShortNameProperty =
           BindableProperty.Create(nameof(ShortName), typeof(string), typeof(RoadHeader), default(string), BindingMode.OneWay);
        public string ShortName
        {
            get => (string)GetValue(ShortNameProperty);
            set
            {
                if (string.Equals(ShortName, value, System.StringComparison.Ordinal))
                    return;

                SetValue(ShortNameProperty, value);
                OnPropertyChanged();
            }
        }


        public static readonly BindableProperty ShowMessageAmountIconsProperty = 
            BindableProperty.Create(nameof(ShowMessageAmountIcons), typeof(bool), typeof(RoadHeader), default(bool), BindingMode.OneWay);
        public bool ShowMessageAmountIcons
        {
            get => (bool)GetValue(ShowMessageAmountIconsProperty);
            set
            {
                if (ShowMessageAmountIcons == value)
                    return;

                SetValue(ShowMessageAmountIconsProperty, value);
                OnPropertyChanged();
            }
        }


        public static readonly BindableProperty SignBgColorProperty =
           BindableProperty.Create(nameof(SignBgColor), typeof(Color), typeof(RoadHeader), default(Color), BindingMode.OneWay);
        public Color SignBgColor
        {
            get => (Color)GetValue(SignBgColorProperty);
            set
            {
                // Color is compared by value, so assigning the same components again does nothing.
                if (SignBgColor == value)
                    return;

                SetValue(SignBgColorProperty, value);
                OnPropertyChanged();
            }
        }


        public static readonly BindableProperty SignBgHexColorProperty =
           BindableProperty.Create(nameof(SignBgHexColor), typeof(string), typeof(RoadHeader), default(string), BindingMode.OneWay);
        /// <summary>
        /// A non-empty value is parsed into SignBgColor whenever it changes, and it also serves as
        /// the border colour when no border hex is given.
        /// </summary>
        public string SignBgHexColor
        {
            get => (string)GetValue(SignBgHexColorProperty);
            set
            {
                if (string.Equals(SignBgHexColor, value, System.StringComparison.Ordinal))
                    return;

                SetValue(SignBgHexColorProperty, value);
                OnPropertyChanged();
            }
        }


        public static readonly BindableProperty SignBorderColorProperty =
           BindableProperty.Create(nameof(SignBorderColor), typeof(Color), typeof(RoadHeader), default(Color), BindingMode.OneWay);
        public Color SignBorderColor
        {
            get => (Color)GetValue(SignBorderColorProperty);
            set
            {
                if (SignBorderColor == value)
                    return;

                SetValue(SignBorderColorProperty, value);
                OnPropertyChanged();
            }
        }


        public static readonly BindableProperty SignBorderHexColorProperty =
           BindableProperty.Create(nameof(SignBorderHexColor), typeof(string), typeof(RoadHeader), default(string), BindingMode.OneWay);
        /// <summary>
        /// When this is null or empty, the override takes the border colour from SignBgHexColor
        /// instead.
        /// </summary>
        public string SignBorderHexColor
        {
            get => (string)GetValue(SignBorderHexColorProperty);
            set
            {
                if (string.Equals(SignBorderHexColor, value, System.StringComparison.Ordinal))
                    return;

                SetValue(SignBorderHexColorProperty, value);
                OnPropertyChanged();
            }
        }


        public static readonly BindableProperty SignTextColorProperty =
           BindableProperty.Create(nameof(SignTextColor), typeof(Color), typeof(RoadHeader), default(Color), BindingMode.OneWay);
        public Color SignTextColor
        {
            get => (Color)GetValue(SignTextColorProperty);
            set
            {
                if (SignTextColor == value)
                    return;

                SetValue(SignTextColorProperty, value);
                OnPropertyChanged();
            }
        }


        public static readonly BindableProperty WarningAmountProperty =
           BindableProperty.Create(nameof(WarningAmount), typeof(int), typeof(RoadHeader), default(int), BindingMode.OneWay);
        public int WarningAmount
        {
            get => (int)GetValue(WarningAmountProperty);
            set
            {
                if (WarningAmount == value)
                    return;

                SetValue(WarningAmountProperty, value);
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Holds the last shape decision: true when Shape is null or exactly "square", false for
        /// any other text.
        /// </summary>
        private bool _isSquare;



        /// <summary>
        /// InitializeComponent builds the layout and assigns the named elements that the override
        /// writes to, so it has to run before any property update reaches them.
        /// </summary>
        public RoadHeader() =>
            InitializeComponent();



        protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Branches are chosen by property name; a name not listed here gets only the base
            // handling.
            if (propertyName.Equals(ShapeProperty.PropertyName))
            {
                // A null Shape falls through to true, so the rectangular sign is the default; for
                // example, "square" shows RoadSignRect and "hex" shows RoadSignHex, and exactly
                // one of the two is visible.
                _isSquare = Shape?.Equals("square") ?? true;
                RoadSignRect.IsVisible = _isSquare;
                RoadSignHex.IsVisible = !_isSquare;
            }
            else if (propertyName.Equals(SignBgHexColorProperty.PropertyName))
            {
                // A null or empty hex leaves the previous background colour in place. Setting
                // SignBgColor raises bridator own change, which updates the bound sign.
                if (!string.IsNullOrEmpty(SignBgHexColor))
                    SignBgColor = Color.FromHex(SignBgHexColor);
            }
            else if (propertyName.Equals(SignBorderHexColorProperty.PropertyName))
            {
                // The fallback to the background hex runs only when SignBorderHexColor itself
                // changes, so SignBgHexColor has to be set first for it to apply; for example,
                // border "" with background "#FF0000" gives a red border.
                if (!string.IsNullOrEmpty(SignBorderHexColor))
                    SignBorderColor = Color.FromHex(SignBorderHexColor);
                else if (!string.IsNullOrEmpty(SignBgHexColor))
                    SignBorderColor = Color.FromHex(SignBgHexColor);
            }
            else if (propertyName.Equals(WarningAmountProperty.PropertyName))
            {
                // The label text is updated even while the stack is hidden, so a count of 0 shows
                // "0" once it becomes visible again.
                WarningAmountLabel.Text = WarningAmount.ToString();
                // A count of 3 with icons turned off stays hidden; zero or a negative count hides
                // the stack regardless of the flag.
                WarningStack.IsVisible = WarningAmount > 0 && ShowMessageAmountIcons;
            }
            else if (propertyName.Equals(MessageAmountProperty.PropertyName))
            {
                MessageAmountLabel.Text = MessageAmount.ToString();
                MessageStack.IsVisible = MessageAmount > 0 && ShowMessageAmountIcons;
            }
            else if (propertyName.Equals(ShowMessageAmountIconsProperty.PropertyName))
            {
                // Turning the icon flag on or off recomputes both stacks from their current
                // counts, so a count set earlier appears without being set again.
                WarningStack.IsVisible = WarningAmount > 0 && ShowMessageAmountIcons;
                MessageStack.IsVisible = MessageAmount > 0 && ShowMessageAmountIcons;
            }
        }
    }
}
