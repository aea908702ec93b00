using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrafficInformationBox : ContentView
    {
        public TrafficInformationBox()
        {
            // This must run before any property is set, because the change handler writes to the
            // named child elements.
            InitializeComponent();
        }

        #region public properties 

        public static readonly BindableProperty DelayIconProperty = BindableProperty.Create(
            nameof(DelayIcon),
            typeof(string),
            typeof(TrafficInformationBox));

        public static readonly BindableProperty DelayIconStyleProperty = BindableProperty.Create(
            nameof(DelayIconStyle),
            typeof(Style),
            typeof(TrafficInformationBox));

        public static readonly BindableProperty DelayMessageProperty = BindableProperty.Create(
            nameof(DelayMessage),
            typeof(string),
            typeof(TrafficInformationBox));

        public static readonly BindableProperty DelayProperty = BindableProperty.Create(
            nameof(Delay),
            typeof(int),
            typeof(TrafficInformationBox),
            default(int));

        public static readonly BindableProperty DrivingInformationTitleProperty = BindableProperty.Create(
            nameof(DrivingInformationTitle),
            typeof(string),
            typeof(TrafficInformationBox));

        public static readonly BindableProperty HasAnnouncementForPreviewProperty = BindableProperty.Create(
            nameof(HasAnnouncementForPreview),
            typeof(bool),
            typeof(TrafficInformationBox));

        public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(
            nameof(IconSource),
            typeof(string),
            typeof(TrafficInformationBox));

        public static readonly BindableProperty IsDelayHintVisibleProperty = BindableProperty.Create(
            nameof(IsDelayHintVisible),
            typeof(bool),
            typeof(TrafficInformationBox));

        public static readonly BindableProperty IsHyperlinkButtonVisibleProperty = BindableProperty.Create(
            nameof(IsHyperlinkButtonVisible),
            typeof(bool),
            typeof(TrafficInformationBox));

        public static readonly BindableProperty LinkButtonCommandProperty = BindableProperty.Create(
            nameof(LinkButtonCommand),
            typeof(ICommand),
            typeof(TrafficInformationBox));

        public static readonly BindableProperty NormalTimeProperty = BindableProperty.Create(
            nameof(NormalTime),
            typeof(int),
            typeof(TrafficInformationBox),
            default(int));

        public static readonly BindableProperty NotificationCountProperty = BindableProperty.Create(
            nameof(NotificationCount),
            typeof(int),
            typeof(TrafficInformationBox),
            default(int));

        public static readonly BindableProperty SignProperty = BindableProperty.Create(
            nameof(Sign),
            typeof(Style),
            typeof(TrafficInformationBox));

        public int Delay
        {
            get => (int)GetValue(DelayProperty);
            set
            {
                // The equality check skips SetValue and the explicit notification when the value
                // is unchanged. The same pattern is used in every setter below.
                if (Delay == value)
                {
                    return;
                }

                SetValue(DelayProperty, value);
                OnPropertyChanged();
            }
        }

        public string DelayIcon
        {
            get => (string)GetValue(DelayIconProperty);
            set
            {
                if (string.Equals(DelayIcon, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetValue(DelayIconProperty, value);
                OnPropertyChanged();
            }
        }

        public Style DelayIconStyle
        {
            get => (Style)GetValue(DelayIconStyleProperty);
            set
            {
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
            get => (string)GetValue(DelayMessageProperty);
            set
            {
                if (string.Equals(DelayMessage, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetValue(DelayMessageProperty, value);
                OnPropertyChanged();
            }
        }

        public string DrivingInformationTitle
        {
            get => (string)GetValue(DrivingInformationTitleProperty);
            set
            {
                if (string.Equals(DrivingInformationTitle, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetValue(DrivingInformationTitleProperty, value);
                OnPropertyChanged();
            }
        }

        public bool HasAnnouncementForPreview
        {
            get => (bool)GetValue(HasAnnouncementForPreviewProperty);
            set
            {
                if (HasAnnouncementForPreview == value)
                {
                    return;
                }

                SetValue(HasAnnouncementForPreviewProperty, value);
                OnPropertyChanged();
            }
        }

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

        public bool IsDelayHintVisible
        {
            get => (bool)GetValue(IsDelayHintVisibleProperty);
            set
            {
                if (IsDelayHintVisible == value)
                {
                    return;
                }

                SetValue(IsDelayHintVisibleProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsHyperlinkButtonVisible
        {
            get => (bool)GetValue(IsHyperlinkButtonVisibleProperty);
            set
            {
                if (IsHyperlinkButtonVisible == value)
                {
                    return;
                }
                SetValue(IsHyperlinkButtonVisibleProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand LinkButtonCommand
        {
            get => (ICommand)GetValue(LinkButtonCommandProperty);
            set
            {
                if (Equals(LinkButtonCommand, value))
                {
                    return;
                }

                SetValue(LinkButtonCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public int NormalTime
        {
            get => (int)GetValue(NormalTimeProperty);
            set
            {
                if (NormalTime == value)
                {
                    return;
                }

                SetValue(NormalTimeProperty, value);
                OnPropertyChanged();
            }
        }

        public int NotificationCount
        {
            get => (int)GetValue(NotificationCountProperty);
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

        public Style Sign
        {
            get => (Style)GetValue(SignProperty);
            set
            {
                if (Equals(Sign, value))
                {
                    return;
                }

                SetValue(SignProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion

        /// <summary>
        /// SetValue on a bindable property raises this method with the property's name, so values
        /// set through bindings land here as well as values set through the setters. Each block
        /// updates the named XAML children, which exist only after InitializeComponent. Default
        /// values raise no change, so with Delay and NormalTime both at 0 the time labels keep
        /// their XAML content until one of them changes.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            //Initiate delay and traffic informationen
            if (propertyName == DelayProperty.PropertyName || propertyName == NormalTimeProperty.PropertyName)
            {
                // Both layouts are hidden first so that exactly one of them is visible once the
                // branch below has run.
                LayoutDelay.IsVisible = false;
                LayoutNoDelay.IsVisible = false;

                var totalTime = Delay + NormalTime;
                // TimeSpan carries surplus minutes into hours, so 75 minutes becomes 1:15. The
                // "h\:mm" format shows only the hours component, so a total of a day or more
                // wraps: 1500 minutes shows as "1:00".
                var totalTimeSpan = new TimeSpan(0, totalTime, 0);
                var normalTimeSpan = new TimeSpan(0, NormalTime, 0);

                SetTrafficTimeTextForLabel(LabelTrafficCurrent, totalTimeSpan);
                SetTrafficTimeTextForLabel(LabelTrafficNormal, normalTimeSpan);

                // The delay label is filled in both branches. It is only visible inside
                // LayoutDelay.
                LabelTrafficDelay.Text = $"+{Delay} min";

                // A zero or negative delay falls through to the no-delay layout and bridator spoken
                // text.
                if (Delay > 0)
                {
                    LayoutDelay.IsVisible = true;

                    // update accessibility property 
                    var accessibilityTrafficDelayText = string.Format(
                        TranslationHelper.GetResource(TranslationKeys.AccessibilityTrafficInformation),
                        GetTime(totalTime),
                        GetTime(NormalTime),
                        GetTime(Delay));
                    AutomationProperties.SetHelpText(this, accessibilityTrafficDelayText);
                }
                else
                {
                    LayoutNoDelay.IsVisible = true;

                    // update accessibility text
                    var accessibilityTrafficNoDelayText =
                        TranslationHelper.GetResource(TranslationKeys.TrafficDrivingTime) + " " + GetTime(totalTime) + ", " +
                        TranslationHelper.GetResource(TranslationKeys.TrafficNoDelay);
                    AutomationProperties.SetHelpText(this, accessibilityTrafficNoDelayText);
                }
            }

            if (propertyName == NotificationCountProperty.PropertyName)
            {
                // Only counts above 1 use the plural text with the number appended. A count of 0
                // or 1 shows the singular text with no number.
                LabelNotification.Text = NotificationCount > 1
                    ? $"{TranslationHelper.GetResource(TranslationKeys.TrafficNotifications)} ({NotificationCount})"
                    : TranslationHelper.GetResource(TranslationKeys.TrafficNotification);
            }

            if (propertyName == SignProperty.PropertyName)
            {
                TrafficImage.Style = Sign;
            }

            if (propertyName == LinkButtonCommandProperty.PropertyName)
            {
                this.HyperLinkButton.Command = LinkButtonCommand;
            }

            if (propertyName == IsDelayHintVisibleProperty.PropertyName)
            {
                this.DelayInformation.IsVisible = IsDelayHintVisible;
            }

            if (propertyName == IsHyperlinkButtonVisibleProperty.PropertyName)
            {
                // The link button and bridator two separator lines are always shown or hidden together.
                this.HyperLinkButtonContainer.IsVisible = IsHyperlinkButtonVisible;
                this.TopLine.IsVisible = IsHyperlinkButtonVisible;
                this.BottomLine.IsVisible = IsHyperlinkButtonVisible;
            }

            if (propertyName == DelayIconProperty.PropertyName)
            {
                // One icon value drives both the delay hint icon and the announcement icon.
                DelayIconName.IconSource = DelayIcon;
                AnnouncementInformationIcon.IconSource = DelayIcon;
            }

            if (propertyName == DelayMessageProperty.PropertyName)
            {
                // A null or empty message hides the hint but leaves the previous text in the
                // label. The setter re-enters this method, which applies the visibility to
                // DelayInformation. A message change therefore replaces whatever
                // IsDelayHintVisible was set to before.
                if (!string.IsNullOrEmpty(DelayMessage))
                {
                    DelayMessageName.Text = DelayMessage;
                    IsDelayHintVisible = true;
                }
                else
                {
                    IsDelayHintVisible = false;
                }
            }

            if (propertyName == DrivingInformationTitleProperty.PropertyName)
            {
                DrivingInformationTitleName.Text = DrivingInformationTitle;
            }

            if (propertyName == DelayIconStyleProperty.PropertyName)
            {
                DelayIconName.Style = DelayIconStyle;
            }

            if (propertyName == HasAnnouncementForPreviewProperty.PropertyName)
            {
                this.AnnouncementInformation.IsVisible = HasAnnouncementForPreview;
            }

            if (propertyName == IconSourceProperty.PropertyName)
            {
                TrafficImage.IconSource = IconSource;
            }
        }

        /// <summary>
        /// The minutes are split into hours and minutes for the spoken text, so 135 passes 2 and 15
        /// to the format string.
        /// </summary>
        private string GetTime(int minutes)
        {
            var delayTimeSpan = new TimeSpan(0, minutes, 0);
            return string.Format(TranslationHelper.GetResource(TranslationKeys.AccessibilityTime), delayTimeSpan.Hours, delayTimeSpan.Minutes);
        }

        private void SetTrafficTimeTextForLabel(Label label, TimeSpan timeSpan)
        {
            // The backslash escapes the colon, which custom TimeSpan formats require to be quoted
            // as a literal.
            label.Text = timeSpan.ToString("h\\:mm");
        }
    }
}
