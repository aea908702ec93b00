/*
 * A tappable menu entry whose bindable properties push their values into child elements of its
 * XAML: the name becomes label text and the frame's accessibility name, while the icon source and
 * both colors go to the image. Each property setter skips equal values, stores the value with
 * SetValue and raises OnPropertyChanged, and the override routes by property name. Command and
 * CommandParameter are not forwarded anywhere; they are read only when the tap handler runs, which
 * executes the command with the current parameter.
 */
using Prism.Commands;
using System;
using System.Runtime.CompilerServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuListItem
    {
        public MenuListItem()
        {
            // InitializeComponent builds _label, _image and _frame from the XAML, and
            // OnPropertyChanged writes to them, so it has to run before any of the bindable
            // properties change.
            InitializeComponent();
        }
        /// <summary>
        /// The parameter is typed as string to match DelegateCommand&lt;string&gt;, so the bound
        /// value is passed to Execute as it is.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(
                nameof(CommandParameter),
                typeof(string),
                typeof(MenuListItem));

        public DelegateCommand<string> Command
        {
            get => (DelegateCommand<string>)GetValue(CommandProperty);

            set
            {
                if (Equals(Command, value)) return;
                SetValue(CommandProperty, value);
                OnPropertyChanged(nameof(Command));
            }
        }
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(
                nameof(Command),
                typeof(DelegateCommand<string>),
                typeof(MenuListItem));

        public string CommandParameter
        {
            get => (string)GetValue(CommandParameterProperty);

            set
            {
                if (string.Equals(CommandParameter, value)) return;
                SetValue(CommandParameterProperty, value);
                OnPropertyChanged(nameof(CommandParameter));
            }
        }
        public static readonly BindableProperty IconSourceProperty =
            BindableProperty.Create(
                nameof(IconSource),
                typeof(string),
                typeof(MenuListItem));

        public string IconSource
        {
            get => (string)GetValue(IconSourceProperty);

            set
            {
                if (string.Equals(IconSource, value)) return;
                SetValue(IconSourceProperty, value);
                OnPropertyChanged(nameof(IconSource));
            }
        }

        public static readonly BindableProperty NameProperty =
            BindableProperty.Create(
                nameof(Name),
                typeof(string),
                typeof(MenuListItem));

        public string Name
        {
            get => (string)GetValue(NameProperty);

            set
            {
                if (string.Equals(Name, value)) return;
                SetValue(NameProperty, value);
                OnPropertyChanged(nameof(Name));
            }
        }
        public static readonly BindableProperty NewColorProperty =
            BindableProperty.Create(
                nameof(NewColor),
                typeof(Color),
                typeof(MenuListItem));

        public Color NewColor
        {
            get => (Color)GetValue(NewColorProperty);

            set
            {
                if (NewColor == value) return;
                SetValue(NewColorProperty, value);
                OnPropertyChanged(nameof(NewColor));
            }
        }

        /// <summary>
        /// OldColor is a string while NewColor is a Color; the override passes each one to the
        /// image in its own type, without conversion.
        /// </summary>
        public static readonly BindableProperty OldColorProperty =
            BindableProperty.Create(
                nameof(OldColor),
                typeof(string),
                typeof(MenuListItem));

        public string OldColor
        {
            get => (string)GetValue(OldColorProperty);

            set
            {
                if (string.Equals(OldColor, value)) return;
                SetValue(OldColorProperty, value);
                OnPropertyChanged(nameof(OldColor));
            }
        }

        /// <summary>
        /// SetValue raises this override too, so values set by a binding, which skips the CLR
        /// setters, still reach the child elements; names not matched here, including Command and
        /// CommandParameter, only go to the base.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == NameProperty.PropertyName)
            {
                _label.Text = Name;
                // Help text is set only on a Name change, so an item whose Name is never set has
                // no help text on its frame.
                SetAccessibilityText();
            }
            else if (propertyName == IconSourceProperty.PropertyName)
            {
                _image.IconSource = IconSource;
            }
            else if (propertyName == OldColorProperty.PropertyName)
            {
                _image.OldColor = OldColor;
            }
            else if (propertyName == NewColorProperty.PropertyName)
            {
                _image.NewColor = NewColor;
            }
        }
        private void SetAccessibilityText()
        {
            // The frame is the only element in the accessibility tree, so the screen reader reads
            // bridator name and hint in place of the inner label and image.
            AutomationProperties.SetName(_frame, Name);
            // The hint joins the two translated strings with a comma and a space: resources "A"
            // and "B" give "A, B".
            var builder = new System.Text.StringBuilder()
                .Append(TranslationHelper.GetResource(TranslationKeys.AccessibilityButton))
                .Append(", ")
                .Append(TranslationHelper.GetResource(TranslationKeys.AccessibilityDoubleClickToOpenPage));

            AutomationProperties.SetHelpText(_frame, builder.ToString());
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // With no Command bound, a tap does nothing; otherwise the command gets
            // CommandParameter as it is at tap time, which is null if it was never set.
            Command?.Execute(CommandParameter);
        }
    }
}
