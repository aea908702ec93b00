/*
 * Displays a tappable phone entry by copying four bindable properties onto named XAML elements
 * (the phone label, the text label, the additional-information label and the parent frame). Values
 * set from code go through the CLR setters, which store the value and raise the property-changed
 * notification. Values set by bindings are stored with SetValue, and Xamarin.Forms raises the same
 * notification for them. Either way, the OnPropertyChanged override then updates the matching
 * element.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.RoadInformationModule.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhoneNumberView
    {
        #region Bindable Properties

        /// <summary>
        /// Each property is registered under its own CLR property name through nameof, so the
        /// switch in OnPropertyChanged can match notifications by those names.
        /// </summary>
        public static readonly BindableProperty AdditionalInformationProperty =
            BindableProperty.Create(nameof(AdditionalInformation),
                typeof(string),
                typeof(PhoneNumberView));

        public static readonly BindableProperty PhoneCommandProperty = BindableProperty.Create(nameof(PhoneCommand),
            typeof(ICommand),
            typeof(PhoneNumberView));

        public static readonly BindableProperty PhoneNumberProperty = BindableProperty.Create(nameof(PhoneNumber),
            typeof(string),
            typeof(PhoneNumberView));

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text),
            typeof(string),
            typeof(PhoneNumberView));

        #endregion

        public PhoneNumberView()
        {
            InitializeComponent();
        }

        #region Properties

        public string AdditionalInformation
        {
            get => (string) GetValue(AdditionalInformationProperty);
            // Setting a value equal to the current one returns early, so no element is updated and
            // the gesture recognizer is not rebuilt.
            set
            {
                if (Equals(AdditionalInformation, value)) return;
                SetValue(AdditionalInformationProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand PhoneCommand
        {
            get => (ICommand) GetValue(PhoneCommandProperty);
            set
            {
                if (Equals(PhoneCommand, value)) return;
                SetValue(PhoneCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public string PhoneNumber
        {
            get => (string) GetValue(PhoneNumberProperty);
            set
            {
                if (Equals(PhoneNumber, value)) return;
                SetValue(PhoneNumberProperty, value);
                OnPropertyChanged();
            }
        }

        public string Text
        {
            get => (string) GetValue(TextProperty);
            set
            {
                if (Equals(Text, value)) return;
                SetValue(TextProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion

        #region evts

        /// <summary>
        /// Names other than the four bindable properties fall through the switch after the base
        /// call, with no effect on the elements.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            switch (propertyName)
            {
                case nameof(PhoneNumber):
                    // The phone label keeps bridator XAML text until PhoneNumber changes from bridator null
                    // default.
                    _phoneNumber.Text = PhoneNumber;
                    break;
                case nameof(Text):
                    _text.Text = Text;
                    break;
                case nameof(PhoneCommand):
                    // Clearing first keeps at most one tap recognizer on the frame. A null
                    // PhoneCommand still adds a recognizer, with no command attached.
                    _parentFrame.GestureRecognizers.Clear();
                    _parentFrame.GestureRecognizers.Add(new TapGestureRecognizer {Command = PhoneCommand});
                    break;
                case nameof(AdditionalInformation):
                    _additionalInformation.Text = AdditionalInformation;

                    // Null, empty or whitespace-only text hides the extra label and lets the text
                    // label span both rows. Any other value shows the extra label, and the text
                    // label returns to a single row.
                    if (string.IsNullOrWhiteSpace(AdditionalInformation))
                    {
                        _additionalInformation.IsVisible = false;
                        Grid.SetRowSpan(_text, 2);
                    }
                    else
                    {
                        _additionalInformation.IsVisible = true;
                        Grid.SetRowSpan(_text, 1);
                    }

                    break;
            }
        }

        #endregion
    }
}
