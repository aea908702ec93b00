/*
 * A framed button control that forwards its bindable text, icon source, colors and command to the
 * child elements _buttonText and _buttonIcon, and runs the command when tapped. Each property
 * setter ignores a value equal to the current one, stores the new value with SetValue and raises
 * OnPropertyChanged. The override of OnPropertyChanged picks the child update by property name.
 * Values set through bindings also reach it, because SetValue raises OnPropertyChanged when the
 * value changes. InitializeComponent runs in the constructor before any of this, so the named
 * children are assigned by then.
 */
using System;
using System.Runtime.CompilerServices;
using Prism.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FramedFilledCustomButton : Frame
    {
        /// <summary>
        /// Holds the command that ButtonTapped executes; it defaults to null, so a tap does nothing
        /// until a command is bound or set.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
             BindableProperty.Create(
                 nameof(Command),
                 typeof(DelegateCommand),
                 typeof(FramedFilledCustomButton),
                 null,
                 BindingMode.TwoWay);

        public DelegateCommand Command
        {
            get => (DelegateCommand)GetValue(CommandProperty);
            set
            {
                // The static Equals also handles null, so setting null when the command is already
                // null returns here.
                if (Equals(Command, value))
                {
                    return;
                }

                SetValue(CommandProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty IconSourceProperty =
            BindableProperty.Create(
                nameof(IconSource),
                typeof(string),
                typeof(FramedFilledCustomButton),
                null,
                BindingMode.TwoWay);

        public string IconSource
        {
            get => (string)GetValue(IconSourceProperty);
            set
            {
                if (string.Equals(IconSource, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(IconSourceProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Color shared by the icon's NewColor and the label's text color.
        /// </summary>
        public static readonly BindableProperty NewColorProperty =
            BindableProperty.Create(
                nameof(NewColor),
                typeof(Color),
                typeof(FramedFilledCustomButton),
                null,
                BindingMode.TwoWay);

        public Color NewColor
        {
            get => (Color)GetValue(NewColorProperty);
            set
            {
                if (NewColor == value)
                {
                    return;
                }

                SetValue(NewColorProperty, value);
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Passed to the icon unchanged as a string, unlike NewColor, which is a Color.
        /// </summary>
        public static readonly BindableProperty OldColorProperty =
            BindableProperty.Create(
                nameof(OldColor),
                typeof(string),
                typeof(FramedFilledCustomButton),
                null,
                BindingMode.TwoWay);

        public string OldColor
        {
            get => (string)GetValue(OldColorProperty);
            set
            {
                if (string.Equals(OldColor, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(OldColorProperty, value);
                OnPropertyChanged();
            }
        }
        
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(
                nameof(Text),
                typeof(string),
                typeof(FramedFilledCustomButton),
                null,
                BindingMode.TwoWay);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                if (string.Equals(Text, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TextProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Builds the child elements from the XAML, and the property-name routing in
        /// OnPropertyChanged relies on them.
        /// </summary>
        public FramedFilledCustomButton() => InitializeComponent();

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The base call runs first, so other listeners are notified before the child elements
            // are updated.
            base.OnPropertyChanged(propertyName);
            
            // A Text of "Save" sets the label to "Save" and also sets the accessibility name to
            // "Save", so screen readers announce the same text.
            if (propertyName == TextProperty.PropertyName)
            {
                _buttonText.Text = Text;
                AutomationProperties.SetName(this, Text);
                return;
            }
            
            if (propertyName == IconSourceProperty.PropertyName)
            {
                _buttonIcon.IconSource = IconSource;
                // The icon is hidden when the source is null, empty or only whitespace such as "
                // ", so a button with only text shows no empty icon area.
                _buttonIcon.IsVisible = !string.IsNullOrWhiteSpace(IconSource);
                return;
            }

            if (propertyName == OldColorProperty.PropertyName)
            {
                _buttonIcon.OldColor = OldColor;
                return;
            }

            // Only this case has no return, because it is the last check and nothing follows it.
            if (propertyName == NewColorProperty.PropertyName)
            {
                _buttonIcon.NewColor = NewColor;
                _buttonText.TextColor = NewColor;
            }
        }

        /// <summary>
        /// Tap handler; the null-conditional call skips execution while no command is set.
        /// </summary>
        private void ButtonTapped(object sender, EventArgs e)
        {
            Command?.Execute();
        }
    }
}
