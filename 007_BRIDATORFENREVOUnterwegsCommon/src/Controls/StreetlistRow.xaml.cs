/*
 * Displays one row of a street list: a street icon, the street name, a notification count and a
 * chevron, each driven by a bindable property. Every property setter ignores unchanged values,
 * stores the new one, then calls OnPropertyChanged with its own name. The OnPropertyChanged
 * override copies that value onto the matching named child element. Both IsZubringer and
 * StreetType write the icon's street type, so whichever changes last decides it. A tap runs
 * ClickCommand with ClickCommandParameter only while the notification count is above zero.
 */
using System;
using System.Windows.Input;

using BRIDATOR.FENREVO.Unterwegs.Common.Enums;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreetlistRow : ContentView
    {
        /// <summary>
        /// Absolute width of the icon column when IsZubringer is false.
        /// </summary>
        private const double _regularStreetIconWidth = 54d;
        /// <summary>
        /// Wider icon column used when IsZubringer is true: 67 units instead of 54.
        /// </summary>
        private const double _zubringerStreetIconWidth = 67d;

        /// <summary>
        /// Registered under nameof(StreetnameLabelStyle), the same string CallerMemberName supplies
        /// when the setter calls OnPropertyChanged. That is why the override's PropertyName
        /// comparison matches.
        /// </summary>
        public static readonly BindableProperty StreetnameLabelStyleProperty =
            BindableProperty.Create(nameof(StreetnameLabelStyle),
                                    typeof(Style),
                                    typeof(StreetlistRow),
                                    defaultValue: null,
                                    BindingMode.OneWay);

        public Style StreetnameLabelStyle
        {
            get => (Style)GetValue(StreetnameLabelStyleProperty);
            set
            {
                // Assigning an equal Style returns early, so the label is not restyled again.
                if (Equals(StreetnameLabelStyle, value))
                {
                    return;
                }

                SetValue(StreetnameLabelStyleProperty, value);
                // CallerMemberName fills in "StreetnameLabelStyle" here, which the override
                // matches to restyle _streetnameLabel.
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty NotificationCountLabelStyleProperty =
            BindableProperty.Create(nameof(NotificationCountLabelStyle),
                                    typeof(Style),
                                    typeof(StreetlistRow),
                                    defaultValue: null,
                                    BindingMode.OneWay);

        public Style NotificationCountLabelStyle
        {
            get => (Style)GetValue(NotificationCountLabelStyleProperty);
            set
            {
                if (Equals(NotificationCountLabelStyle, value))
                {
                    return;
                }

                SetValue(NotificationCountLabelStyleProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty StreetnameLabelColorProperty =
            BindableProperty.Create(nameof(StreetnameLabelColor),
                                    typeof(Color),
                                    typeof(StreetlistRow),
                                    defaultValue: null,
                                    BindingMode.OneWay);

        public Color StreetnameLabelColor
        {
            get => (Color)GetValue(StreetnameLabelColorProperty);
            set
            {
                // Color is compared by value, so a color with identical components counts as no
                // change and is not pushed to the label.
                if (StreetnameLabelColor == value)
                {
                    return;
                }

                SetValue(StreetnameLabelColorProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty NotificationCountLabelColorProperty =
            BindableProperty.Create(nameof(NotificationCountLabelColor),
                                    typeof(Color),
                                    typeof(StreetlistRow),
                                    defaultValue: null,
                                    BindingMode.OneWay);

        public Color NotificationCountLabelColor
        {
            get => (Color)GetValue(NotificationCountLabelColorProperty);
            set
            {
                if (NotificationCountLabelColor == value)
                {
                    return;
                }

                SetValue(NotificationCountLabelColorProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty ChevronColorProperty =
            BindableProperty.Create(nameof(ChevronColor),
                                    typeof(Color),
                                    typeof(StreetlistRow),
                                    defaultValue: null,
                                    BindingMode.OneWay);

        public Color ChevronColor
        {
            get => (Color)GetValue(ChevronColorProperty);
            set
            {
                if (ChevronColor == value)
                {
                    return;
                }

                SetValue(ChevronColorProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Changing this rebuilds the grid columns and overwrites the icon's street type in the
        /// override.
        /// </summary>
        public static readonly BindableProperty IsZubringerProperty =
            BindableProperty.Create(nameof(IsZubringer),
                                    typeof(bool),
                                    typeof(StreetlistRow),
                                    defaultValue: null,
                                    BindingMode.OneWay);

        public bool IsZubringer
        {
            get => (bool)GetValue(IsZubringerProperty);
            set
            {
                if (IsZubringer == value)
                {
                    return;
                }

                SetValue(IsZubringerProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty StreetnameProperty =
            BindableProperty.Create(nameof(Streetname),
                                    typeof(string),
                                    typeof(StreetlistRow),
                                    defaultValue: null,
                                    BindingMode.OneWay);

        public string Streetname
        {
            get => (string)GetValue(StreetnameProperty);
            set
            {
                // Ordinal comparison, so a name that differs only in letter case still counts as a
                // change and reaches the label.
                if (string.Equals(Streetname, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(StreetnameProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty StreetnameShortProperty =
            BindableProperty.Create(nameof(StreetnameShort),
                                    typeof(string),
                                    typeof(StreetlistRow),
                                    defaultValue: null,
                                    BindingMode.OneWay);

        /// <summary>
        /// Short name shown inside the street icon rather than in the label; the override assigns
        /// it to _streetIcon.HighwayName.
        /// </summary>
        public string StreetnameShort
        {
            get => (string)GetValue(StreetnameShortProperty);
            set
            {
                if (string.Equals(StreetnameShort, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(StreetnameShortProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stored as a short, so counts above 32767 cannot be held. Negative values behave like
        /// zero for both visibility and taps.
        /// </summary>
        public static readonly BindableProperty NotificationCountProperty =
            BindableProperty.Create(nameof(NotificationCount),
                                    typeof(short),
                                    typeof(StreetlistRow),
                                    defaultValue: null,
                                    BindingMode.OneWay);

        public short NotificationCount
        {
            get => (short)GetValue(NotificationCountProperty);
            set
            {
                if (NotificationCount == value)
                {
                    return;
                }

                SetValue(NotificationCountProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Run by the tap handler. CanExecute is never consulted there, so the count check is the
        /// only gate.
        /// </summary>
        public static readonly BindableProperty ClickCommandProperty =
            BindableProperty.Create(nameof(ClickCommand),
                                    typeof(ICommand),
                                    typeof(StreetlistRow),
                                    defaultValue: null,
                                    BindingMode.OneWay);

        public ICommand ClickCommand
        {
            get => (ICommand)GetValue(ClickCommandProperty);
            set
            {
                if (Equals(ClickCommand, value))
                {
                    return;
                }

                SetValue(ClickCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty ClickCommandParameterProperty =
            BindableProperty.Create(nameof(ClickCommandParameter),
                                    typeof(object),
                                    typeof(StreetlistRow),
                                    defaultValue: null,
                                    BindingMode.OneWay);

        /// <summary>
        /// Passed as is to ClickCommand.Execute; it may be null.
        /// </summary>
        public object ClickCommandParameter
        {
            get => GetValue(ClickCommandParameterProperty);
            set
            {
                if (Equals(ClickCommandParameter, value))
                {
                    return;
                }

                SetValue(ClickCommandParameterProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The IsZubringer branch also writes the icon's street type, so setting both leaves the
        /// type from whichever changed last.
        /// </summary>
        public static readonly BindableProperty StreetTypeProperty =
            BindableProperty.Create(nameof(StreetType),
                                    typeof(StreetType),
                                    typeof(StreetlistRow),
                                    defaultValue: null,
                                    BindingMode.OneWay);

        public StreetType StreetType
        {
            get => (StreetType)GetValue(StreetTypeProperty);
            set
            {
                if (StreetType == value)
                {
                    return;
                }

                SetValue(StreetTypeProperty, value);
                OnPropertyChanged();
            }
        }


        public StreetlistRow()
        {
            // Builds the named children used below (_grid, _streetIcon, _streetnameLabel,
            // _notificationCountLabel, _chevronIcon). Every branch of the OnPropertyChanged
            // override dereferences one of them.
            InitializeComponent();
        }


        protected override void OnPropertyChanged(
            [System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
        {
            // The base call runs first, so property-changed listeners are notified before the
            // child elements are updated.
            base.OnPropertyChanged(propertyName);

            // At most one branch runs per call. Names with no branch, such as ClickCommand or
            // ClickCommandParameter, leave the view untouched because they are only read on tap.
            if (propertyName == StreetnameLabelStyleProperty.PropertyName)
            {
                _streetnameLabel.Style = StreetnameLabelStyle;
            }
            else if (propertyName == NotificationCountLabelStyleProperty.PropertyName)
            {
                _notificationCountLabel.Style = NotificationCountLabelStyle;
            }
            else if (propertyName == StreetnameLabelColorProperty.PropertyName)
            {
                // Assigns the bound color directly, overriding whatever TextColor the current
                // StreetnameLabelStyle set.
                _streetnameLabel.TextColor = StreetnameLabelColor;
            }
            else if (propertyName == NotificationCountLabelColorProperty.PropertyName)
            {
                _notificationCountLabel.TextColor = NotificationCountLabelColor;
            }
            else if (propertyName == ChevronColorProperty.PropertyName)
            {
                // The chevron takes its tint through IconNewColor rather than a TextColor.
                _chevronIcon.IconNewColor = ChevronColor;
            }
            else if (propertyName == IsZubringerProperty.PropertyName)
            {
                // Replaces the whole column collection rather than editing the first width. The
                // result is a fixed-width icon column followed by a star column that fills the
                // rest of the row.
                _grid.ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition
                    {
                        // For example, IsZubringer true gives a 67-unit first column and false
                        // gives 54.
                        Width = new GridLength(IsZubringer ? _zubringerStreetIconWidth : _regularStreetIconWidth, GridUnitType.Absolute)
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Star)
                    }
                };
                // Maps the flag onto the icon (true selects Zubringer, false selects Highway),
                // replacing any StreetType assigned earlier.
                _streetIcon.StreetType = IsZubringer
                                             ? Enums.StreetType.Zubringer
                                             : Enums.StreetType.Highway;
            }
            else if (propertyName == StreetnameProperty.PropertyName)
            {
                _streetnameLabel.Text = Streetname;
            }
            else if (propertyName == StreetnameShortProperty.PropertyName)
            {
                // The short name goes to the icon, not to _streetnameLabel, which shows the full
                // Streetname.
                _streetIcon.HighwayName = StreetnameShort;
            }
            else if (propertyName == NotificationCountProperty.PropertyName)
            {
                // The text is updated even for zero; the visibility lines below are what hide it.
                _notificationCountLabel.Text = NotificationCount.ToString();
                // For example, a count of 3 shows "3" together with the chevron, while 0 or a
                // negative count hides both. This is the same test the tap handler uses.
                var isVisible = NotificationCount > 0;
                _notificationCountLabel.IsVisible = isVisible;
                _chevronIcon.IsVisible = isVisible;
            }
            else if (propertyName == StreetTypeProperty.PropertyName)
            {
                _streetIcon.StreetType = StreetType;
            }
        }

        /// <summary>
        /// Runs only when the row shows a count, using the same &gt; 0 test that makes the count
        /// label and chevron visible. A tap on a row without a count does nothing.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (NotificationCount > 0)
            {
                // The null-conditional call means a tap with no command bound does nothing.
                ClickCommand?.Execute(ClickCommandParameter);
            }
        }
    }
}
