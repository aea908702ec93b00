using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// TripInformation Control
    /// </summary>
    /// <seealso cref="Xamarin.Forms.ContentView" />
    public partial class TripInformation : ContentView
    {
        /// <summary>
        /// The delay minutes property
        /// </summary>
        public static readonly BindableProperty DelayMinutesProperty =
            BindableProperty.Create(nameof(DelayMinutes),
                typeof(int),
                typeof(TripInformation),
                null,
                BindingMode.TwoWay);

        /// <summary>
        /// The normal time minutes property
        /// </summary>
        public static readonly BindableProperty NormalTimeMinutesProperty =
            BindableProperty.Create(nameof(NormalTimeMinutes),
                typeof(int),
                typeof(TripInformation),
                null,
                BindingMode.TwoWay);

        /// <summary>
        /// The optimal traffic property
        /// </summary>
        public static readonly BindableProperty OptimalTrafficProperty = BindableProperty.Create(
            nameof(OptimalTraffic),
            typeof(bool),
            typeof(TripInformation),
            null,
            BindingMode.TwoWay);

        /// <summary>
        /// The original route mode property
        /// </summary>
        public static readonly BindableProperty OriginalRouteModeProperty = BindableProperty.Create(
            nameof(OriginalRouteMode),
            typeof(bool),
            typeof(TripInformation), null,
            BindingMode.TwoWay);

        /// <summary>
        /// The push definition property
        /// </summary>
        public static readonly BindableProperty PushDefinitionProperty =
            BindableProperty.Create(nameof(PushDefinition),
                typeof(RouteNotificationModel),
                typeof(TripInformation),
                null,
                BindingMode.TwoWay);

        /// <summary>
        /// The total distance in meters
        /// </summary>
        public static readonly BindableProperty TotalDistanceMetersProperty =
            BindableProperty.Create(nameof(TotalDistanceMeters),
                typeof(double),
                typeof(TripInformation),
                null,
                BindingMode.TwoWay);

        /// <summary>
        /// The neutral color property
        /// </summary>
        public static readonly BindableProperty NeutralColorProperty = BindableProperty.Create(
            nameof(NeutralColor),
            typeof(Color),
            typeof(TripInformation),
            null,
            BindingMode.TwoWay);

        /// <summary>
        /// The delay color property
        /// </summary>
        public static readonly BindableProperty DelayColorProperty = BindableProperty.Create(
            nameof(DelayColor),
            typeof(Color),
            typeof(TripInformation),
            null,
            BindingMode.TwoWay);

        /// <summary>
        /// The no delay color property
        /// </summary>
        public static readonly BindableProperty NoDelayColorProperty = BindableProperty.Create(
            nameof(NoDelayColor),
            typeof(Color),
            typeof(TripInformation),
            null,
            BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the delay minutes.
        /// </summary>
        /// <value>
        /// The delay minutes.
        /// </value>
        public int DelayMinutes
        {
            get => (int)GetValue(DelayMinutesProperty);

            set
            {
                // An unchanged value returns early, so the labels are not rebuilt.
                if (DelayMinutes == value)
                {
                    return;
                }

                SetValue(DelayMinutesProperty, value);
                // The property name comes from CallerMemberName. It must stay equal to the nameof
                // used in the BindableProperty so the dispatch in OnPropertyChanged matches it.
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the normal time minutes.
        /// </summary>
        /// <value>
        /// The normal time minutes.
        /// </value>
        public int NormalTimeMinutes
        {
            get => (int)GetValue(NormalTimeMinutesProperty);

            set
            {
                if (NormalTimeMinutes == value)
                {
                    return;
                }

                SetValue(NormalTimeMinutesProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [optimal traffic].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [optimal traffic]; otherwise, <c>false</c>.
        /// </value>
        public bool OptimalTraffic
        {
            get => (bool)GetValue(OptimalTrafficProperty);

            set
            {
                if (OptimalTraffic == value)
                {
                    return;
                }

                SetValue(OptimalTrafficProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [original route mode].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [original route mode]; otherwise, <c>false</c>.
        /// </value>
        public bool OriginalRouteMode
        {
            get => (bool)GetValue(OriginalRouteModeProperty);

            set
            {
                if (OriginalRouteMode == value)
                {
                    return;
                }

                SetValue(OriginalRouteModeProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the push definition.
        /// </summary>
        /// <value>
        /// The push definition.
        /// </value>
        public RouteNotificationModel PushDefinition
        {
            get => (RouteNotificationModel)GetValue(PushDefinitionProperty);

            set
            {
                if (Equals(PushDefinition, value))
                {
                    return;
                }

                SetValue(PushDefinitionProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the total distance in meters.
        /// </summary>
        /// <value>
        /// The total distance in meters.
        /// </value>
        public double TotalDistanceMeters
        {
            get => (double)GetValue(TotalDistanceMetersProperty);
            set
            {
                if (TotalDistanceMeters == value)
                {
                    return;
                }

                SetValue(TotalDistanceMetersProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the neutral color.
        /// </summary>
        /// <value>
        /// The neutral color.
        /// </value>
        public Color NeutralColor
        {
            get => (Color)GetValue(NeutralColorProperty);

            set
            {
                if (NeutralColor == value)
                {
                    return;
                }

                SetValue(NeutralColorProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the color of the delay.
        /// </summary>
        /// <value>
        /// The color of the delay.
        /// </value>
        public Color DelayColor
        {
            get => (Color)GetValue(DelayColorProperty);

            set
            {
                if (DelayColor == value)
                {
                    return;
                }

                SetValue(DelayColorProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the color of the no delay.
        /// </summary>
        /// <value>
        /// The color of the no delay.
        /// </value>
        public Color NoDelayColor
        {
            get => (Color)GetValue(NoDelayColorProperty);

            set
            {
                if (NoDelayColor == value)
                {
                    return;
                }

                SetValue(NoDelayColorProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TripInformation"/> class.
        /// </summary>
        public TripInformation()
        {
            // Must run before any property change is handled, because the handlers write to the
            // named labels created here.
            InitializeComponent();
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Values set through bindings go to SetValue directly and reach this override through
            // the base class, not through the CLR setters.
            if (propertyName == TotalDistanceMetersProperty.PropertyName)
            {
                // Rounds to one decimal before formatting. For example, 12345 m gives "12.3 km",
                // and 12000 m gives "12 km" because the "#" drops a zero decimal. The decimal
                // separator follows the current culture.
                var distanceInKM = Math.Round(TotalDistanceMeters / 1000, 1);
                _distanceLabel.Text = string.Format("{0:0.#} km", distanceInKM);
            }

            // Each of these inputs feeds the time, description and arrival labels, so all of them
            // are rebuilt together. Each helper writes only bridator own labels, so their order
            // does not matter.
            if (propertyName == DelayMinutesProperty.PropertyName ||
                propertyName == NormalTimeMinutesProperty.PropertyName ||
                propertyName == OptimalTrafficProperty.PropertyName ||
                propertyName == OriginalRouteModeProperty.PropertyName)
            {
                SetCurrentTime();
                SetDescription();
                SetArrival();
                SetTags();
            }

            // Colours only affect the current time label.
            if (propertyName == DelayColorProperty.PropertyName ||
                propertyName == NoDelayColorProperty.PropertyName ||
                propertyName == NeutralColorProperty.PropertyName)
            {
                SetCurrentTime();
            }

            if (propertyName == PushDefinitionProperty.PropertyName)
            {
                SetTags();
            }
        }

        /// <summary>
        /// Sets the arrival.
        /// </summary>
        private void SetArrival()
        {
            // Under optimal traffic the delay is ignored and only the normal time counts.
            var delayMinutes = OptimalTraffic ? 0 : DelayMinutes;
            // Minutes past 59 roll into hours in the TimeSpan constructor, so 20 delay plus 75
            // normal gives 1 h 35 min.
            var timeInterval = new TimeSpan(0, delayMinutes + NormalTimeMinutes, 0);
            // The arrival is taken from the clock at the moment of the property change and is not
            // refreshed as time passes. For example, 14:50 plus 95 minutes shows "16:25" in
            // 24-hour form.
            var arrivalTime = DateTime.Now + timeInterval;
            // Unlike the time and description labels, the arrival is also hidden under optimal
            // traffic. The text below is still written while the label is hidden.
            _arrivalLabel.IsVisible = (NormalTimeMinutes > 0 && OriginalRouteMode == false && OptimalTraffic == false);
            _arrivalLabel.Text =
                $"{TranslationHelper.GetResource(RESX.TranslationKeys.Arrival)} {arrivalTime:HH:mm}";
        }

        /// <summary>
        /// Sets the current time.
        /// </summary>
        private void SetCurrentTime()
        {
            var delayMinutes = OptimalTraffic ? 0 : DelayMinutes;
            var timeInterval = new TimeSpan(0, delayMinutes + NormalTimeMinutes, 0);
            _currentTimeLabel.IsVisible = NormalTimeMinutes > 0 && OriginalRouteMode == false;
            _currentTimeLabel.Text = TimeSpanToText(timeInterval);
            // Optimal traffic always uses the neutral colour. Otherwise a positive delay uses the
            // delay colour, and zero or a negative delay uses the no-delay colour.
            if (OptimalTraffic)
            {
                _currentTimeLabel.TextColor = NeutralColor;
            }
            else
            {
                if (DelayMinutes > 0)
                {
                    _currentTimeLabel.TextColor = DelayColor;
                }
                else
                {
                    _currentTimeLabel.TextColor = NoDelayColor;
                }
            }
        }

        /// <summary>
        /// Sets the description.
        /// </summary>
        private void SetDescription()
        {
            var delayMinutes = OptimalTraffic ? 0 : DelayMinutes;
            // With optimal traffic this span is zero, but that branch returns before the span is
            // used.
            var delay = new TimeSpan(0, delayMinutes, 0);
            _descriptionLabel.IsVisible = NormalTimeMinutes > 0 && OriginalRouteMode == false;
            if (OptimalTraffic)
            {
                _descriptionLabel.Text =
                    TranslationHelper.GetResource(RESX.TranslationKeys.FastestRouteDescriptionOptimalTraffic);
                return;
            }

            // Only an exact zero delay picks the no-delay wording. Any other value falls through
            // to the sentence with the delay in it.
            if (DelayMinutes == 0)
            {
                _descriptionLabel.Text =
                    TranslationHelper.GetResource(RESX.TranslationKeys.FastestRouteDescriptionNow);
                return;
            }

            // The delay text sits between two translated parts. For example, a 20 minute delay
            // gives "<part1> 20 min <part2>".
            _descriptionLabel.Text =
                $"{TranslationHelper.GetResource(RESX.TranslationKeys.FastestRouteDescriptionWithDelayPart1)} {TimeSpanToText(delay)} {TranslationHelper.GetResource(RESX.TranslationKeys.FastestRouteDescriptionWithDelayPart2)}";
        }

        /// <summary>
        /// Sets the tags.
        /// </summary>
        private void SetTags()
        {
            // A null notification hides the separator line, the tag container and the tag
            // together. The tag text then becomes null.
            var visible = (PushDefinition != null);
            _line.IsVisible = visible;
            _tagsContainer.IsVisible = visible;
            _notificationTag.IsVisible = visible;
            _notificationTag.MessageText1 =
                PushDefinition?.GetPushDefinitionText();
        }

        /// <summary>
        /// Converts the time span to text.
        /// </summary>
        /// <param name="timeSpan">The time span.</param>
        /// <returns>The string of the span</returns>
        private string TimeSpanToText(TimeSpan timeSpan)
        {
            // Only the Hours and Minutes components are shown, so whole days are dropped. For
            // example, 95 min gives "1 h 35 min", 60 min gives "1 h", and 1500 min gives "1 h". A
            // zero or negative span gives an empty string.
            var builder = new StringBuilder();
            if (timeSpan.Hours > 0)
            {
                builder.Append(timeSpan.Hours).Append(" h");
            }

            if (timeSpan.Hours > 0 && timeSpan.Minutes > 0)
            {
                builder.Append(" ");
            }

            if (timeSpan.Minutes > 0)
            {
                builder.Append(timeSpan.Minutes).Append(" min");
            }

            return builder.ToString();
        }
    }
}
