/*
 * Mirrors a set of bindable values onto named child elements of a XAML-defined traffic box:
 * planned driving time, delay message, delay icon and its style, a title, and whether the delay
 * section is shown. Each CLR setter skips unchanged values, stores through SetValue and raises a
 * change notification under its own name. The OnPropertyChanged override then picks the matching
 * child by that name and copies or formats the value into it. The children are only written when a
 * value changes, so until then they show whatever the XAML gives them.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrafficInformationBoxLight : ContentView
    {
        /// <summary>
        ///     Bind to the TrafficInformationBox to get a Icon in the Detailview
        /// </summary>
        public static readonly BindableProperty DelayIconProperty = BindableProperty.Create(nameof(DelayIcon), typeof(string),
            typeof(TrafficInformationBoxLight), default(string), BindingMode.TwoWay);

        /// <summary>
        ///     Style applied to the delay icon
        /// </summary>
        public static readonly BindableProperty DelayIconStyleProperty = BindableProperty.Create(nameof(DelayIconStyle),
            typeof(Style), typeof(TrafficInformationBoxLight), default(Style), BindingMode.TwoWay);

        /// <summary>
        ///     Bind to the TrafficInformationBox to get a  Message in the Detailview
        /// </summary>
        public static readonly BindableProperty DelayMessageProperty = BindableProperty.Create(nameof(DelayMessage), typeof(string),
            typeof(TrafficInformationBoxLight), default(string), BindingMode.TwoWay);

        /// <summary>
        /// Binds the Property to the "Header"
        /// </summary>
        public static readonly BindableProperty DrivingInformationTitleProperty = BindableProperty.Create(nameof(DrivingInformationTitle),
            typeof(string), typeof(TrafficInformationBoxLight), default(string), BindingMode.TwoWay);

        /// <summary>
        /// Bind to the TrafficDrivingBox check if we have Traffic Information else set Visible to false
        /// </summary>
        public static readonly BindableProperty HasAnnouncementForPreviewProperty = BindableProperty.Create(
            nameof(HasAnnouncementForPreview),
            typeof(bool), typeof(TrafficInformationBoxLight), true, BindingMode.TwoWay);

        /// <summary>
        ///     Bind to the TrafficInformationBox to geht the normal driving time
        /// </summary>
        public static readonly BindableProperty NormalTimeProperty = BindableProperty.Create(nameof(NormalTime), typeof(int),
            typeof(TrafficInformationBoxLight), null, BindingMode.TwoWay);

        public TrafficInformationBoxLight()
        {
            // Creates the named children (LabelTrafficCurrent, DelayMessageName, DelayIconImage,
            // DelayInformation, DrivingInformationTitleName) that OnPropertyChanged writes to, so
            // it must run before any property changes.
            InitializeComponent();
        }

        public string DelayIcon
        {
            get => (string) GetValue(DelayIconProperty);
            set
            {
                // Ordinal comparison treats two nulls as equal, so assigning the same text again
                // skips both SetValue and the notification.
                if (string.Equals(DelayIcon, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(DelayIconProperty, value);

                // CallerMemberName fills in "DelayIcon" here, which is the name the switch in
                // OnPropertyChanged matches.
                OnPropertyChanged();
            }
        }

        public Style DelayIconStyle
        {
            get => (Style) GetValue(DelayIconStyleProperty);
            set
            {
                // The static object.Equals accepts null on either side, so clearing an already
                // empty style returns early.
                if (Equals(DelayIconStyle, value))
                {
                    return;
                }

                SetValue(DelayIconStyleProperty, value);

                OnPropertyChanged();
            }
        }

        public string DelayMessage
        {
            get => (string) GetValue(DelayMessageProperty);
            set
            {
                if (string.Equals(DelayMessage, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(DelayMessageProperty, value);
                OnPropertyChanged();
            }
        }

        public string DrivingInformationTitle
        {
            get => (string) GetValue(DrivingInformationTitleProperty);
            set
            {
                if (string.Equals(DrivingInformationTitle, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(DrivingInformationTitleProperty, value);
                OnPropertyChanged();
            }
        }

        public bool HasAnnouncementForPreview
        {
            get => (bool) GetValue(HasAnnouncementForPreviewProperty);
            set
            {
                // The default is true, so the delay section stays as the XAML shows it until this
                // is first set to false.
                if (HasAnnouncementForPreview == value)
                {
                    return;
                }

                SetValue(HasAnnouncementForPreviewProperty, value);
                OnPropertyChanged();
            }
        }

        public int NormalTime
        {
            get => (int) GetValue(NormalTimeProperty);
            set
            {
                // Because the default is 0, assigning 0 before any other value returns here and
                // the label keeps its XAML text.
                if (NormalTime == value)
                {
                    return;
                }

                SetValue(NormalTimeProperty, value);

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Copies each changed property into bridator named child element. Bindings call SetValue
        /// directly and skip the CLR setters, but SetValue also raises this method, so the children
        /// update either way.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Calling the base first raises PropertyChanged for outside listeners before the
            // children are updated.
            base.OnPropertyChanged(propertyName);

            switch (propertyName)
            {
                case nameof(NormalTime):
                {
                    // Whole minutes become a TimeSpan; 95 gives 1 hour 35 minutes and the label
                    // shows "1:35". The "h" specifier prints only the hours component, so 1500
                    // minutes (1 day 1 hour) shows "1:00", and the custom format prints no sign,
                    // so -30 shows "0:30".
                    var span = new System.TimeSpan(0, NormalTime, 0);
                    LabelTrafficCurrent.Text = span.ToString(@"h\:mm");
                    break;
                }
                case nameof(DelayMessage):
                {
                    // A null or empty message leaves the previous text in place instead of
                    // clearing the label.
                    if (!string.IsNullOrEmpty(DelayMessage)) DelayMessageName.Text = DelayMessage;
                    break;
                }
                case nameof(DelayIconStyle):
                {
                    // Assigning a null style here removes any style previously applied through
                    // this property.
                    DelayIconImage.Style = DelayIconStyle;
                    break;
                }
                case nameof(HasAnnouncementForPreview):
                {
                    // Only the delay section's visibility changes; the title and time labels stay
                    // visible.
                    DelayInformation.IsVisible = HasAnnouncementForPreview;
                    break;
                }
                case nameof(DrivingInformationTitle):
                {
                    DrivingInformationTitleName.Text = DrivingInformationTitle;
                    break;
                }
                case nameof(DelayIcon):
                {
                    // The icon string is passed through as is, with no check for null or empty.
                    DelayIconImage.IconSource = DelayIcon;
                    break;
                }
            }
        }
    }
}
