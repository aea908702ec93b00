/*
 * Shows one route as a card: start and end place, the expected travel time with colours that
 * reflect delay, and tags for delay, notifications and a different route. Every input is a
 * bindable property, and OnPropertyChanged sends each change to one of three helpers:
 * SetDestination, SetCurrentTime or SetTags. These helpers write directly to elements named in the
 * XAML. Each helper reads all the current values it needs, so the order in which properties are
 * set does not change the final result. A tap runs OpenDetailsCommand.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    public partial class RouteInformationCard : ContentView
    {
        /// <summary>
        /// Holds the extra minutes on top of NormalTimeMinutes. Only values above zero count as a
        /// delay, both for the colours and for the delay tag.
        /// </summary>
        public static readonly BindableProperty DelayMinutesProperty = BindableProperty.Create(nameof(DelayMinutes), typeof(int), typeof(RouteInformationCard), null);
        public static readonly BindableProperty DestinationFromProperty = BindableProperty.Create(nameof(DestinationFrom), typeof(DestinationModel), typeof(RouteInformationCard), default(DestinationModel));
        public static readonly BindableProperty DestinationToProperty = BindableProperty.Create(nameof(DestinationTo), typeof(DestinationModel), typeof(RouteInformationCard), default(DestinationModel));
        public static readonly BindableProperty HasNotificationsProperty = BindableProperty.Create(nameof(HasNotifications), typeof(bool), typeof(RouteInformationCard), null);
        /// <summary>
        /// Defaults to true, so until it is set the card treats the trip as bridator usual route. The
        /// default raises no change, so nothing is redrawn from it.
        /// </summary>
        public static readonly BindableProperty IsSameRouteProperty = BindableProperty.Create(nameof(IsSameRoute), typeof(bool), typeof(RouteInformationCard), true);
        public static readonly BindableProperty NormalTimeMinutesProperty = BindableProperty.Create(nameof(NormalTimeMinutes), typeof(int), typeof(RouteInformationCard), null);
        /// <summary>
        /// Holds the notification definitions for the route. Only the first entry's text is shown,
        /// and a null or empty list hides the notification tag.
        /// </summary>
        public static readonly BindableProperty PushDefinitionsProperty = BindableProperty.Create(nameof(PushDefinitions), typeof(List<RouteNotificationModel>), typeof(RouteInformationCard), default(List<RouteNotificationModel>));
        /// <summary>
        /// The six colour properties are read only inside SetCurrentTime, so changing one takes
        /// effect at the next change of DelayMinutes, NormalTimeMinutes, IsSameRoute or
        /// HasNotifications.
        /// </summary>
        public static readonly BindableProperty NeutralTextColorProperty = BindableProperty.Create(nameof(NeutralTextColor), typeof(Color), typeof(RouteInformationCard), null);
        public static readonly BindableProperty NeutralBackgroundColorProperty = BindableProperty.Create(nameof(NeutralBackgroundColor), typeof(Color), typeof(RouteInformationCard), null);
        public static readonly BindableProperty DelayTextColorProperty = BindableProperty.Create(nameof(DelayTextColor), typeof(Color), typeof(RouteInformationCard), null);
        public static readonly BindableProperty DelayBackgroundColorProperty = BindableProperty.Create(nameof(DelayBackgroundColor), typeof(Color), typeof(RouteInformationCard), null);
        public static readonly BindableProperty NoDelayTextColorProperty = BindableProperty.Create(nameof(NoDelayTextColor), typeof(Color), typeof(RouteInformationCard), null);
        public static readonly BindableProperty NoDelayBackgroundColorProperty = BindableProperty.Create(nameof(NoDelayBackgroundColor), typeof(Color), typeof(RouteInformationCard), null);
        public static readonly BindableProperty OpenDetailsCommandParameterProperty = BindableProperty.Create(nameof(OpenDetailsCommandParameter), typeof(object), typeof(RouteInformationCard), default(object));
        public static readonly BindableProperty OpenDetailsCommandProperty = BindableProperty.Create(nameof(OpenDetailsCommand), typeof(System.Windows.Input.ICommand), typeof(RouteInformationCard), default(System.Windows.Input.ICommand));

        // Properties
        public int DelayMinutes
        {
            get => (int)GetValue(DelayMinutesProperty);
            set
            {
                // This guard and the ones in the other setters skip equal values, so assigning the
                // same value again causes no redraw. The later OnPropertyChanged() call passes the
                // property name through CallerMemberName.
                if (DelayMinutes == value) return;
                SetValue(DelayMinutesProperty, value);
                OnPropertyChanged();
            }
        }

        public DestinationModel DestinationFrom
        {
            get => (DestinationModel)GetValue(DestinationFromProperty);
            set
            {
                if (Equals(DestinationFrom, value)) return;
                SetValue(DestinationFromProperty, value);
                OnPropertyChanged();
            }
        }

        public DestinationModel DestinationTo
        {
            get => (DestinationModel)GetValue(DestinationToProperty);
            set
            {
                if (Equals(DestinationTo, value)) return;
                SetValue(DestinationToProperty, value);
                OnPropertyChanged();
            }
        }

        public bool HasNotifications
        {
            get => (bool)GetValue(HasNotificationsProperty);
            set
            {
                if (HasNotifications == value) return;
                SetValue(HasNotificationsProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsSameRoute
        {
            get => (bool)GetValue(IsSameRouteProperty);
            set
            {
                if (IsSameRoute == value) return;
                SetValue(IsSameRouteProperty, value);
                OnPropertyChanged();
            }
        }

        public int NormalTimeMinutes
        {
            get => (int)GetValue(NormalTimeMinutesProperty);
            set
            {
                if (NormalTimeMinutes == value) return;
                SetValue(NormalTimeMinutesProperty, value);
                OnPropertyChanged();
            }
        }

        public List<RouteNotificationModel> PushDefinitions
        {
            get => (List<RouteNotificationModel>)GetValue(PushDefinitionsProperty);
            set
            {
                if (Equals(PushDefinitions, value)) return;
                SetValue(PushDefinitionsProperty, value);
                OnPropertyChanged();
            }
        }

        public Color NeutralTextColor
        {
            get => (Color)GetValue(NeutralTextColorProperty);
            set
            {
                if (NeutralTextColor == value) return;
                SetValue(NeutralTextColorProperty, value);
                OnPropertyChanged();
            }
        }

        public Color NeutralBackgroundColor
        {
            get => (Color)GetValue(NeutralBackgroundColorProperty);
            set
            {
                if (NeutralBackgroundColor == value) return;
                SetValue(NeutralBackgroundColorProperty, value);
                OnPropertyChanged();
            }
        }

        public System.Windows.Input.ICommand OpenDetailsCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(OpenDetailsCommandProperty);
            set
            {
                if (Equals(OpenDetailsCommand, value)) return;
                SetValue(OpenDetailsCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public object OpenDetailsCommandParameter
        {
            get => GetValue(OpenDetailsCommandParameterProperty);
            set
            {
                if (Equals(OpenDetailsCommandParameter, value)) return;
                SetValue(OpenDetailsCommandParameterProperty, value);
                OnPropertyChanged();
            }
        }

        public Color DelayTextColor
        {
            get => (Color)GetValue(DelayTextColorProperty);
            set
            {
                if (DelayTextColor == value) return;
                SetValue(DelayTextColorProperty, value);
                OnPropertyChanged();
            }
        }

        public Color DelayBackgroundColor
        {
            get => (Color)GetValue(DelayBackgroundColorProperty);
            set
            {
                if (DelayBackgroundColor == value) return;
                SetValue(DelayBackgroundColorProperty, value);
                OnPropertyChanged();
            }
        }

        public Color NoDelayTextColor
        {
            get => (Color)GetValue(NoDelayTextColorProperty);
            set
            {
                if (NoDelayTextColor == value) return;
                SetValue(NoDelayTextColorProperty, value);
                OnPropertyChanged();
            }
        }

        public Color NoDelayBackgroundColor
        {
            get => (Color)GetValue(NoDelayBackgroundColorProperty);
            set
            {
                if (NoDelayBackgroundColor == value) return;
                SetValue(NoDelayBackgroundColorProperty, value);
                OnPropertyChanged();
            }
        }

        public RouteInformationCard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Matches the changed name against each BindableProperty's PropertyName, which equals the
        /// nameof used when it was created. The switch handles both the setters' explicit calls and
        /// the framework's own notifications, and always runs base first. A name can match only one
        /// group, so at most one or two helpers run for each change.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == DelayMinutesProperty.PropertyName
                || propertyName == NormalTimeMinutesProperty.PropertyName
                || propertyName == IsSameRouteProperty.PropertyName)
            {
                // SetCurrentTime depends on all three of these properties, and so does SetTags,
                // because a change of route or delay changes both the colours and which tags show.
                SetCurrentTime();
                SetTags();
            }

            if (propertyName == PushDefinitionsProperty.PropertyName)
            {
                SetTags();
            }

            if (propertyName == HasNotificationsProperty.PropertyName)
            {
                SetCurrentTime();
            }

            // The from and to places share SetDestination, each with its own label and road icon.
            if (propertyName == DestinationFromProperty.PropertyName)
            {
                SetDestination(DestinationFrom, _fromLabel, _streetIconFrom);
            }

            if (propertyName == DestinationToProperty.PropertyName)
            {
                SetDestination(DestinationTo, _toLabel, _streetIconTo);
            }
        }

        /// <summary>
        /// With a junction, the label shows the junction name and the icon shows its road's short
        /// text. Without one, it shows the address and hides the icon. A null chosen text becomes
        /// "--". A null destination returns early and leaves the previous text and icon as they
        /// were.
        /// </summary>
        private void SetDestination(DestinationModel destination, Label label, StreetIcon icon)
        {
            if (destination == null) return;
            label.Text = (destination.Junction == null ? destination.Address : destination.Junction.Name) ?? "--";
            icon.IsVisible = destination.Junction != null;

            if (destination.Junction != null)
            {
                // When there is no road, the icon is still shown, with a null HighwayName.
                icon.HighwayName = destination.Junction.Road?.RoadShortTxt;
            }
        }

        private void SetCurrentTime()
        {
            var delayMinutes = DelayMinutes;

            // Expected time is the normal time plus the delay, in minutes. For example, 70 + 25
            // gives 95 minutes, shown as "01:35".
            var currentTime = new TimeSpan(0, delayMinutes + NormalTimeMinutes, 0);
            // The hh specifier prints only the hours part, so whole days are dropped: 1500 minutes
            // (1 day, 1 hour) shows as "01:00".
            _currentTimeLabel.Text = $"{currentTime:hh\\:mm}";

            _notificaitonsIcon.IsVisible = HasNotifications;

            // Checks run in this order: a different route always gets neutral colours whatever the
            // delay; then a positive delay gets delay colours; zero or a negative delay gets
            // no-delay colours.
            if (!IsSameRoute)
            {
                _currentTimeLabel.TextColor = NeutralTextColor;
                _currentTimeDescriptionLabel.TextColor = NeutralTextColor;
                _backgroundBox.BackgroundColor = NeutralBackgroundColor;
            }
            else if (DelayMinutes > 0)
            {
                _currentTimeLabel.TextColor = DelayTextColor;
                _currentTimeDescriptionLabel.TextColor = DelayTextColor;
                _backgroundBox.BackgroundColor = DelayBackgroundColor;
            }
            else
            {
                _currentTimeLabel.TextColor = NoDelayTextColor;
                _currentTimeDescriptionLabel.TextColor = NoDelayTextColor;
                _backgroundBox.BackgroundColor = NoDelayBackgroundColor;
            }
        }

        /// <summary>
        /// Decides which tags are visible, then fills in their texts. The texts are set even when
        /// the tags are hidden, so they are already correct if a tag becomes visible later.
        /// </summary>
        private void SetTags()
        {
            var delay = new TimeSpan(0, DelayMinutes, 0);
            // A delay tag also needs a positive normal time, so a delay with NormalTimeMinutes at
            // 0 sets no tag. The colours in SetCurrentTime still count that delay.
            var hasDelay = DelayMinutes > 0
                && NormalTimeMinutes > 0;
            // Compares against true so that a null list counts as having no definitions.
            var hasPushDefinitions = PushDefinitions?.Any() == true;

            // The container and bridator separator line are hidden together, so no empty line is drawn
            // when no tag applies.
            _tagsContainer.IsVisible = hasDelay
                || hasPushDefinitions
                || !IsSameRoute;

            _line.IsVisible = _tagsContainer.IsVisible;
            // The delay and notification tags appear only on the usual route. On a different route
            // both the different-route and significant-delay tags appear, whatever the delay.
            _delayTag.IsVisible = hasDelay && IsSameRoute;
            _notificationTag.IsVisible = hasPushDefinitions && IsSameRoute;
            _differentRouteTag.IsVisible = !IsSameRoute;
            _significantDelayTag.IsVisible = !IsSameRoute;

            // A trailing space is added after the duration, for example "1 h 15 min " for 75
            // minutes. With no positive delay the text is a single space, and the tag is hidden.
            _delayTag.MessageText2 = TimeSpanToText(delay) + " ";
            // Null-conditional access leaves the text null when the list is null or empty.
            _notificationTag.MessageText1 = PushDefinitions?.FirstOrDefault()?.GetPushDefinitionText();
        }

        /// <summary>
        /// Builds text from the Hours and Minutes parts: 45 gives "45 min", 60 gives "1 h", 75
        /// gives "1 h 15 min". Zero gives an empty string. The Days part is ignored, so 1500
        /// minutes gives "1 h".
        /// </summary>
        private string TimeSpanToText(TimeSpan timeSpan)
        {
            var result = new System.Text.StringBuilder();

            if (timeSpan.Hours > 0)
            {
                result.Append(timeSpan.Hours)
                    .Append(" h");
            }

            // The space between the two parts is added only when both are present, so "1 h" and
            // "45 min" have no stray space.
            if (timeSpan.Hours > 0
                && timeSpan.Minutes > 0)
            {
                result.Append(" ");
            }

            if (timeSpan.Minutes > 0)
            {
                result.Append(timeSpan.Minutes)
                    .Append(" min");
            }

            return result.ToString();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Does nothing when no command is bound. Otherwise it passes the bound parameter and
            // does not call CanExecute first.
            OpenDetailsCommand?.Execute(OpenDetailsCommandParameter);
        }
    }
}
