/*
 * Implements a tappable button as a Xamarin.Forms ContentView. Bindable properties hold colors,
 * padding flags, leading and trailing icon settings, text, text style and a command. The
 * OnPropertyChanged override copies each changed value onto child elements (_frame, _leadingIcon,
 * _trailingIcon, _label), which come from the XAML through InitializeComponent. Every setter skips
 * equal values, stores the new one with SetValue and raises change notification for its own name.
 * Taps are handled by a TapGestureRecognizer that is rebuilt whenever Command or CommandParameter
 * changes.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TelraraButton : ContentView
    {
        #region Private Attributes
        /// <summary>
        /// The recognizer this class most recently added. InitClickAction keeps it so it can remove
        /// it before adding a replacement, which leaves at most one recognizer from this class
        /// attached.
        /// </summary>
        TapGestureRecognizer? _currentRecognizer;
        #endregion

        #region Public Constructors
        public TelraraButton()
        {
            // Builds the XAML tree and creates the named children. OnPropertyChanged dereferences
            // those children, so they must exist before any of this control's properties change.
            InitializeComponent();
        }
        #endregion

        #region Public Props
        /// <summary>
        /// Every property here uses BindingMode.TwoWay, so a binding without an explicit mode also
        /// writes changes made on this control back to its source.
        /// </summary>
        public static readonly BindableProperty ButtonBackgroundColorProperty = BindableProperty.Create("ButtonBackgroundColor", typeof(Xamarin.Forms.Color), typeof(TelraraButton), null, BindingMode.TwoWay);
        public Xamarin.Forms.Color ButtonBackgroundColor
        {
            get => (Xamarin.Forms.Color)GetValue(ButtonBackgroundColorProperty);
            set
            {
                // Returning early on an equal color means reassigning the same value causes no
                // SetValue call and no notification.
                if (ButtonBackgroundColor == value)
                    return;

                SetValue(ButtonBackgroundColorProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Applied to the frame's BorderColor, not to a corner radius.
        /// </summary>
        public static readonly BindableProperty ButtonCornerColorProperty = BindableProperty.Create("ButtonCornerColor", typeof(Xamarin.Forms.Color), typeof(TelraraButton), null, BindingMode.TwoWay);
        public Xamarin.Forms.Color ButtonCornerColor
        {
            get => (Xamarin.Forms.Color)GetValue(ButtonCornerColorProperty);
            set
            {
                if (ButtonCornerColor == value)
                    return;

                SetValue(ButtonCornerColorProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// CommandParameter and Command are handled as a pair. A change to either one rebuilds the
        /// tap recognizer with the current values of both.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(TelraraButton), null, BindingMode.TwoWay);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(TelraraButton), null, BindingMode.TwoWay);
        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set
            {
                // The static Equals handles a null on either side, so clearing an already null
                // command is a no-op.
                if (Equals(Command, value))
                    return;

                SetValue(CommandProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Typed as object, so any value can be passed to the command. Equality uses the value's
        /// own Equals override.
        /// </summary>
        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set
            {
                if (Equals(CommandParameter, value))
                    return;

                SetValue(CommandParameterProperty, value);
                OnPropertyChanged();
            }
        }       

        /// <summary>
        /// Works together with DecreaseVerticalPadding: a change to either flag recomputes the
        /// whole frame padding from both.
        /// </summary>
        public static readonly BindableProperty DisableHorizontalPaddingProperty = BindableProperty.Create("DisableHorizontalPadding", typeof(bool), typeof(TelraraButton), null, BindingMode.TwoWay);
        public bool DisableHorizontalPadding
        {
            get => (bool)GetValue(DisableHorizontalPaddingProperty);
            set
            {
                if (DisableHorizontalPadding == value)
                    return;

                SetValue(DisableHorizontalPaddingProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty DecreaseVerticalPaddingProperty = BindableProperty.Create("DecreaseVerticalPadding", typeof(bool), typeof(TelraraButton), null, BindingMode.TwoWay);
        public bool DecreaseVerticalPadding
        {
            get => (bool)GetValue(DecreaseVerticalPaddingProperty);
            set
            {
                if (DecreaseVerticalPadding == value)
                    return;

                SetValue(DecreaseVerticalPaddingProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Assigning a source also makes the leading icon visible.
        /// </summary>
        public static readonly BindableProperty LeadingIconSourceProperty = BindableProperty.Create("LeadingIconSource", typeof(string), typeof(TelraraButton), null, BindingMode.TwoWay);
        public string? LeadingIconSource
        {
            get => (string?)GetValue(LeadingIconSourceProperty);
            set
            {
                // The ordinal comparison treats two nulls as equal and counts a change of letter
                // case as a new value.
                if (String.Equals(LeadingIconSource, value, StringComparison.Ordinal))
                    return;

                SetValue(LeadingIconSourceProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The old color is a string, while the matching new color is a Color. Both are handed to
        /// the icon unchanged.
        /// </summary>
        public static readonly BindableProperty LeadingIconOldColorProperty = BindableProperty.Create("LeadingIconOldColor", typeof(string), typeof(TelraraButton), null, BindingMode.TwoWay);
        public string? LeadingIconOldColor
        {
            get => (string?)GetValue(LeadingIconOldColorProperty);
            set
            {
                if (String.Equals(LeadingIconOldColor, value, StringComparison.Ordinal))
                    return;

                SetValue(LeadingIconOldColorProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Passed to _leadingIcon.NewColor each time it changes.
        /// </summary>
        public static readonly BindableProperty LeadingIconNewColorProperty = BindableProperty.Create("LeadingIconNewColor", typeof(Xamarin.Forms.Color), typeof(TelraraButton), null, BindingMode.TwoWay);
        public Xamarin.Forms.Color LeadingIconNewColor
        {
            get => (Xamarin.Forms.Color)GetValue(LeadingIconNewColorProperty);
            set
            {
                if (LeadingIconNewColor == value)
                    return;

                SetValue(LeadingIconNewColorProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Mirrors LeadingIconSource for the icon after the text, and also makes that icon visible.
        /// </summary>
        public static readonly BindableProperty TrailingIconSourceProperty = BindableProperty.Create("TrailingIconSource", typeof(string), typeof(TelraraButton), null, BindingMode.TwoWay);
        public string? TrailingIconSource
        {
            get => (string?)GetValue(TrailingIconSourceProperty);
            set
            {
                if (String.Equals(TrailingIconSource, value, StringComparison.Ordinal))
                    return;

                SetValue(TrailingIconSourceProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty TrailingIconOldColorProperty = BindableProperty.Create("TrailingIconOldColor", typeof(string), typeof(TelraraButton), null, BindingMode.TwoWay);
        public string? TrailingIconOldColor
        {
            get => (string?)GetValue(TrailingIconOldColorProperty);
            set
            {
                if (String.Equals(TrailingIconOldColor, value, StringComparison.Ordinal))
                    return;

                SetValue(TrailingIconOldColorProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty TrailingIconNewColorProperty = BindableProperty.Create("TrailingIconNewColor", typeof(Xamarin.Forms.Color), typeof(TelraraButton), null, BindingMode.TwoWay);
        public Xamarin.Forms.Color TrailingIconNewColor
        {
            get => (Xamarin.Forms.Color)GetValue(TrailingIconNewColorProperty);
            set
            {
                if (TrailingIconNewColor == value)
                    return;

                SetValue(TrailingIconNewColorProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Besides the label text, this also sets the control's accessibility name.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(TelraraButton), null, BindingMode.TwoWay);
        public string? Text
        {
            get => (string?)GetValue(TextProperty);
            set
            {
                if (String.Equals(Text, value, StringComparison.Ordinal))
                    return;

                SetValue(TextProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Applied only to the label, not to the icons.
        /// </summary>
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Xamarin.Forms.Color), typeof(TelraraButton), null, BindingMode.TwoWay);
        public Xamarin.Forms.Color TextColor
        {
            get => (Xamarin.Forms.Color)GetValue(TextColorProperty);
            set
            {
                if (TextColor == value)
                    return;

                SetValue(TextColorProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A whole Style object is assigned to the label. Reference or overridden equality decides
        /// whether it counts as changed.
        /// </summary>
        public static readonly BindableProperty TextStyleProperty = BindableProperty.Create("TextStyle", typeof(Xamarin.Forms.Style), typeof(TelraraButton), null, BindingMode.TwoWay);
        public Xamarin.Forms.Style TextStyle
        {
            get => (Xamarin.Forms.Style)GetValue(TextStyleProperty);
            set
            {
                // Equals here is object.Equals, so two distinct Style instances with the same
                // setters still count as a change.
                if (Equals(TextStyle, value))
                    return;

                SetValue(TextStyleProperty, value);
                OnPropertyChanged();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Calls the base first so PropertyChanged subscribers are notified, then compares the name
        /// against each bindable property and pushes the value into the matching child. Names that
        /// match none of them, such as inherited properties, only reach the base.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ButtonBackgroundColorProperty.PropertyName)
            {
                _frame.BackgroundColor = ButtonBackgroundColor;
            }
            else if (propertyName == ButtonCornerColorProperty.PropertyName)
            {
                _frame.BorderColor = ButtonCornerColor;
            }
            else if (propertyName == CommandProperty.PropertyName ||
                     propertyName == CommandParameterProperty.PropertyName)
            {
                // The existing recognizer holds copies of the old Command and CommandParameter
                // values, so it has to be replaced for the new ones to take effect.
                InitClickAction();
            }
            else if (propertyName == DisableHorizontalPaddingProperty.PropertyName ||
                     propertyName == DecreaseVerticalPaddingProperty.PropertyName)
            {
                // The first argument sets left and right, the second top and bottom. With
                // horizontal padding disabled and vertical not decreased, the result is
                // Thickness(0, 16). With both flags set it is (0, 12), and with neither set it is
                // (16, 16).
                _frame.Padding = new Thickness(DisableHorizontalPadding ? 0 : 16,
                                               DecreaseVerticalPadding ? 12 : 16);
            }
            else if (propertyName == LeadingIconSourceProperty.PropertyName)
            {
                _leadingIcon.IconSource = LeadingIconSource;
                // IsVisible is only ever set to true here; setting the source to null does not
                // hide the icon.
                _leadingIcon.IsVisible = true;
            }
            else if (propertyName == LeadingIconOldColorProperty.PropertyName)
            {
                _leadingIcon.OldColor = LeadingIconOldColor;
            }
            else if (propertyName == LeadingIconNewColorProperty.PropertyName)
            {
                // The Color value is forwarded as is, while the matching old color is forwarded as
                // a string.
                _leadingIcon.NewColor = LeadingIconNewColor;
            }
            else if (propertyName == TrailingIconSourceProperty.PropertyName)
            {
                _trailingIcon.IconSource = TrailingIconSource;
                // Same as the leading icon: the first assigned source makes the trailing icon
                // visible.
                _trailingIcon.IsVisible = true;
            }
            else if (propertyName == TrailingIconOldColorProperty.PropertyName)
            {
                _trailingIcon.OldColor = TrailingIconOldColor;
            }
            else if (propertyName == TrailingIconNewColorProperty.PropertyName)
            {
                _trailingIcon.NewColor = TrailingIconNewColor;
            }
            else if (propertyName == TextProperty.PropertyName)
            {
                _label.Text = Text;
                // Using the text as the automation name lets screen readers announce the label for
                // the whole control.
                AutomationProperties.SetName(this, Text);
            }
            else if (propertyName == TextColorProperty.PropertyName)
            {
                _label.TextColor = TextColor;
            }
            else if (propertyName == TextStyleProperty.PropertyName)
            {
                // Replaces the label's whole style. Values set directly, such as TextColor above,
                // usually override style setters.
                _label.Style = TextStyle;
            }
        }

        /// <summary>
        /// Creates a recognizer with the Command and CommandParameter values current at the time of
        /// the call; these are plain assignments, not bindings. Removing the previous recognizer
        /// first keeps a single tap from running the command more than once.
        /// </summary>
        private void InitClickAction()
        {
            // On the first call nothing has been added yet, so the removal is skipped.
            if (_currentRecognizer != null)
                GestureRecognizers.Remove(_currentRecognizer);

            _currentRecognizer = new TapGestureRecognizer()
            {
                Command = Command,
                CommandParameter = CommandParameter
            };

            // The recognizer is attached to the ContentView itself, so the tap target is the whole
            // control rather than only the label or an icon.
            GestureRecognizers.Add(_currentRecognizer);
        }
        #endregion
    }
}
