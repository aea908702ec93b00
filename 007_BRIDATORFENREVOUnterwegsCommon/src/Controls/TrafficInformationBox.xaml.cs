/*
 * Shows a traffic summary built entirely in code: InitializeComponent creates a no-delay layout, a
 * delay layout, two separator lines and a link button, and registers named sign styles in
 * Resources. Callers set bindable properties, and each setter returns early on an equal value.
 * Changes reach OnPropertyChanged, which routes each property by name into the matching child
 * elements. Delay and NormalTime together choose which of the two layouts is visible, fill the
 * time labels and set the accessibility help text. The constructor must build the child elements
 * before any handler reads them.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Displays a box with info/delay/warning with a traffic icon.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrafficInformationBox : ContentView
    {
        /// <summary>
        /// InitializeComponent assigns every child element field, so it has to run before any
        /// property handler dereferences them.
        /// </summary>
        public TrafficInformationBox()
        {
            InitializeComponent();
        }

        #region public properties 

        /// <summary>
        /// Icon source string that OnPropertyChanged copies to both DelayIconName and
        /// AnnouncementInformationIcon.
        /// </summary>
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

        /// <summary>
        /// Extra minutes added to NormalTime; the default of 0 selects the no-delay layout.
        /// </summary>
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

        /// <summary>
        /// Base driving time in minutes; the handler adds it to Delay to get the current total.
        /// </summary>
        public static readonly BindableProperty NormalTimeProperty = BindableProperty.Create(
            nameof(NormalTime),
            typeof(int),
            typeof(TrafficInformationBox),
            default(int));

        /// <summary>
        /// Above 1, the notification label shows the plural text with the count; otherwise it shows
        /// the singular text.
        /// </summary>
        public static readonly BindableProperty NotificationCountProperty = BindableProperty.Create(
            nameof(NotificationCount),
            typeof(int),
            typeof(TrafficInformationBox),
            default(int));

        /// <summary>
        /// Style applied to TrafficImage, the same CustomImage target type as the Sign*Style
        /// resources registered in InitializeComponent.
        /// </summary>
        public static readonly BindableProperty SignProperty = BindableProperty.Create(
            nameof(Sign),
            typeof(Style),
            typeof(TrafficInformationBox));

        /// <summary>
        /// All setters below follow one pattern: compare with the current value, return on equal,
        /// otherwise SetValue and raise OnPropertyChanged with the property name.
        /// </summary>
        public int Delay
        {
            get => (int)GetValue(DelayProperty);
            set
            {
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
                // Ordinal comparison treats null and null as equal, so repeated null assignments
                // are ignored.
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
                // Static object.Equals handles null on either side without throwing.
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
        /// Checks each property name in its own if-block, so one call updates only the elements
        /// tied to that property; the base call runs first so other listeners are notified too.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            //Initiate delay and traffic informationen
            if (propertyName == DelayProperty.PropertyName || propertyName == NormalTimeProperty.PropertyName)
            {
                // Both layouts are hidden first and exactly one is shown again below, so they are
                // never visible together.
                LayoutDelay.IsVisible = false;
                LayoutNoDelay.IsVisible = false;

                var totalTime = Delay + NormalTime;
                // The TimeSpan constructor carries minutes over into hours: NormalTime 50 plus
                // Delay 25 gives 75 minutes, which displays as 1:15.
                var totalTimeSpan = new TimeSpan(0, totalTime, 0);
                var normalTimeSpan = new TimeSpan(0, NormalTime, 0);

                SetTrafficTimeTextForLabel(LabelTrafficCurrent, totalTimeSpan);
                SetTrafficTimeTextForLabel(LabelTrafficNormal, normalTimeSpan);

                // The raw minute count is shown, not h:mm, so a Delay of 75 reads "+75 min".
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
                    // The inner layouts are excluded from the accessible tree, so a screen reader
                    // gets this help text on the control instead. Example: current, normal and
                    // delay times come from GetTime as hour/minute pairs.
                    AutomationProperties.SetHelpText(this, accessibilityTrafficDelayText);
                }
                else
                {
                    // Reached for a Delay of 0 or less; the help text then gives only the total
                    // driving time followed by the no-delay text.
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
                // Example: a count of 3 yields the plural text followed by "(3)"; a count of 0 or
                // 1 yields the singular text.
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
                // Both lines follow the same flag as the button container, so hiding the button
                // also removes the separators.
                this.TopLine.IsVisible = IsHyperlinkButtonVisible;
                this.BottomLine.IsVisible = IsHyperlinkButtonVisible;
            }

            if (propertyName == DelayIconProperty.PropertyName)
            {
                // The same icon appears both next to the delay message and in the announcement
                // row.
                DelayIconName.IconSource = DelayIcon;
                AnnouncementInformationIcon.IconSource = DelayIcon;
            }

            if (propertyName == DelayMessageProperty.PropertyName)
            {
                if (!string.IsNullOrEmpty(DelayMessage))
                {
                    DelayMessageName.Text = DelayMessage;
                    // Assigning IsDelayHintVisible goes through its setter, which re-enters this
                    // method and toggles DelayInformation. A null or empty message hides the hint
                    // but leaves the previous text in DelayMessageName.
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
                // AnnouncementInformation starts hidden in InitializeComponent, so it appears only
                // after this flag is set to true.
                this.AnnouncementInformation.IsVisible = HasAnnouncementForPreview;
            }

            if (propertyName == IconSourceProperty.PropertyName)
            {
                TrafficImage.IconSource = IconSource;
            }
        }

        /// <summary>
        /// Passes the TimeSpan's Hours and Minutes components to the localized format. 75 minutes
        /// gives 1 and 15; because Days is not passed, 1500 minutes gives 1 and 0.
        /// </summary>
        private string GetTime(int minutes)
        {
            var delayTimeSpan = new TimeSpan(0, minutes, 0);
            return string.Format(TranslationHelper.GetResource(TranslationKeys.AccessibilityTime), delayTimeSpan.Hours, delayTimeSpan.Minutes);
        }

        private void SetTrafficTimeTextForLabel(Label label, TimeSpan timeSpan)
        {
            // The colon must be escaped in a custom TimeSpan format string. "h" is the hours
            // component without days: 75 minutes gives "1:15".
            label.Text = timeSpan.ToString("h\\:mm");
        }

        /// <summary>
        /// Assigned once in InitializeComponent and read by OnPropertyChanged to push property
        /// values into the view.
        /// </summary>
        private Line TopLine;
        private Line BottomLine;
        private GroupContainer.GroupContainer LayoutNoDelay;
        private GroupContainer.GroupContainer LayoutDelay;
        private Label DrivingInformationTitleName;
        private Label DelayMessageName;
        private Label LabelTrafficCurrent;
        private Label LabelTrafficNormal;
        private Label LabelTrafficDelay;
        private Label LabelNotification;
        private StackLayout DelayInformation;
        private StackLayout AnnouncementInformation;
        private StackLayout HyperLinkButtonContainer;
        private CustomImage DelayIconName;
        private CustomImage AnnouncementInformationIcon;
        private CustomImage TrafficImage;
        private HyperLinkButton HyperLinkButton;

        /// <summary>
        /// Registers one CustomImage style per sign resource, then builds the tree: top line,
        /// no-delay layout (visible at start), delay layout (hidden at start), bottom line and link
        /// button container. drivingTimeLabel is bound to LabelTrafficCurrent.Text, so the no-delay
        /// layout shows the same total time that the handler writes there. Apart from the root and
        /// the link button, elements are removed from the accessible tree, leaving the help text on
        /// this control as the spoken summary. TrafficImage starts with the SignAttentionStyle
        /// dynamic resource until Sign is set.
        /// </summary>
        private void InitializeComponent()
        {
            Resources.Add("SignAttentionStyle", new Style(typeof(CustomImage))
                {Setters = {new Setter {Property = CustomImage.IconSourceProperty, Value = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.TrafficSigns.SignAttention.svg"}}});

            Resources.Add("SignConstructionStyle", new Style(typeof(CustomImage))
                {Setters = {new Setter {Property = CustomImage.IconSourceProperty, Value = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.TrafficSigns.SignConstruction.svg"}}});

            Resources.Add("SignDeerCrossingStyle", new Style(typeof(CustomImage))
                {Setters = {new Setter {Property = CustomImage.IconSourceProperty, Value = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.TrafficSigns.SignDeerCrossing.svg"}}});

            Resources.Add("SignDrivingBanStyle", new Style(typeof(CustomImage))
                {Setters = {new Setter {Property = CustomImage.IconSourceProperty, Value = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.TrafficSigns.SignDrivingBan.svg"}}});

            Resources.Add("SignExitClosedStyle", new Style(typeof(CustomImage))
                {Setters = {new Setter {Property = CustomImage.IconSourceProperty, Value = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.TrafficSigns.SignExitClosed.svg"}}});

            Resources.Add("SignOneWayStyle", new Style(typeof(CustomImage))
                {Setters = {new Setter {Property = CustomImage.IconSourceProperty, Value = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.TrafficSigns.SignOneWay.svg"}}});

            Resources.Add("SignQuarryStyle", new Style(typeof(CustomImage))
                {Setters = {new Setter {Property = CustomImage.IconSourceProperty, Value = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.TrafficSigns.SignQuarry.svg"}}});

            Resources.Add("SignSnowRoadStyle", new Style(typeof(CustomImage))
                {Setters = {new Setter {Property = CustomImage.IconSourceProperty, Value = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.TrafficSigns.SignSnowRoad.svg"}}});

            Resources.Add("SignSpinDangerStyle", new Style(typeof(CustomImage))
                {Setters = {new Setter {Property = CustomImage.IconSourceProperty, Value = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.TrafficSigns.SignSpinDanger.svg"}}});

            Resources.Add("SignTrafficJamStyle", new Style(typeof(CustomImage))
                {Setters = {new Setter {Property = CustomImage.IconSourceProperty, Value = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.TrafficSigns.SignTrafficJam.svg"}}});

            Resources.Add("SignWindStyle", new Style(typeof(CustomImage))
                {Setters = {new Setter {Property = CustomImage.IconSourceProperty, Value = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.TrafficSigns.SignWind.svg"}}});

            Resources.Add("SignOthersStyle", new Style(typeof(CustomImage))
                { Setters = { new Setter { Property = CustomImage.IconSourceProperty, Value = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.TrafficSigns.SignOthers.svg" } } });

            // Element initializations.
            var rootLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical
            };
            AutomationProperties.SetIsInAccessibleTree(rootLayout, false);

            TopLine = new Line
            {
                StyleId = nameof(TopLine),
                HeightRequest = 1.00
            };
            rootLayout.Children.Add(TopLine);

            LayoutNoDelay = new GroupContainer.GroupContainer
            {
                StyleId = nameof(LayoutNoDelay),
                Margin = new Thickness(0, -6),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsVisible = true,
                LeftWidth = new GridLength(1, GridUnitType.Star),
                RightWidth = GridLength.Auto,
                VerticalOptions = LayoutOptions.Start
            };
            AutomationProperties.SetIsInAccessibleTree(LayoutNoDelay, false);

            var noDelayContent = new StackLayout
            {
                Padding = new Thickness(0, 10),
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            AutomationProperties.SetIsInAccessibleTree(noDelayContent, false);

            DrivingInformationTitleName = new Label
            {
                StyleId = nameof(DrivingInformationTitleName),
                HorizontalOptions = LayoutOptions.Center
            };
            AutomationProperties.SetIsInAccessibleTree(DrivingInformationTitleName, false);
            DrivingInformationTitleName.SetDynamicResource(VisualElement.StyleProperty, "Label1");
            DrivingInformationTitleName.SetBinding(Label.TextProperty, Translate("TrafficDrivingTime"));
            noDelayContent.Children.Add(DrivingInformationTitleName);

            var drivingTimeLabel = new Label
            {
                FontSize = 23,
                HorizontalOptions = LayoutOptions.Center
            };
            AutomationProperties.SetIsInAccessibleTree(drivingTimeLabel, false);
            drivingTimeLabel.SetDynamicResource(VisualElement.StyleProperty, "Label9");
            noDelayContent.Children.Add(drivingTimeLabel);

            DelayInformation = new StackLayout
            {
                StyleId = nameof(DelayInformation),
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal
            };
            AutomationProperties.SetIsInAccessibleTree(DelayInformation, false);

            DelayIconName = new CustomImage
            {
                StyleId = nameof(DelayIconName),
                HeightRequest = 20,
                IconSource = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Smiley.svg",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            AutomationProperties.SetIsInAccessibleTree(DelayIconName, false);
            DelayIconName.SetDynamicResource(VisualElement.StyleProperty, "CustomImage4");
            DelayInformation.Children.Add(DelayIconName);

            DelayMessageName = new Label
            {
                StyleId = nameof(DelayMessageName)
            };
            AutomationProperties.SetIsInAccessibleTree(DelayMessageName, false);
            DelayMessageName.SetDynamicResource(VisualElement.StyleProperty, "Label2");
            DelayMessageName.SetBinding(Label.TextProperty, Translate("TrafficNoDelay"));
            DelayInformation.Children.Add(DelayMessageName);
            noDelayContent.Children.Add(DelayInformation);

            AnnouncementInformation = new StackLayout
            {
                StyleId = nameof(AnnouncementInformation),
                HorizontalOptions = LayoutOptions.Center,
                IsVisible = false,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            AutomationProperties.SetIsInAccessibleTree(AnnouncementInformation, false);

            AnnouncementInformationIcon = new CustomImage
            {
                StyleId = nameof(AnnouncementInformationIcon),
                HeightRequest = 24,
                IconSource = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.TrafficSigns.SignAttention.svg",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 24
            };
            AutomationProperties.SetIsInAccessibleTree(AnnouncementInformationIcon, false);
            AnnouncementInformation.Children.Add(AnnouncementInformationIcon);

            var announcementLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center
            };
            AutomationProperties.SetIsInAccessibleTree(announcementLabel, false);
            announcementLabel.SetDynamicResource(VisualElement.StyleProperty, "Label2");
            announcementLabel.SetBinding(Label.TextProperty, Translate("TrafficNotification"));
            AnnouncementInformation.Children.Add(announcementLabel);
            noDelayContent.Children.Add(AnnouncementInformation);

            LayoutNoDelay.LeftContent = noDelayContent;
            rootLayout.Children.Add(LayoutNoDelay);

            LayoutDelay = new GroupContainer.GroupContainer
            {
                StyleId = nameof(LayoutDelay),
                Margin = new Thickness(0, -6),
                IsVisible = false,
                LeftWidth = new GridLength(1, GridUnitType.Star),
                RightWidth = new GridLength(2, GridUnitType.Star),
                LeftContentShape = new GroupContainer.ArrowShape()
            };
            AutomationProperties.SetIsInAccessibleTree(LayoutDelay, false);

            var delayContent = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            AutomationProperties.SetIsInAccessibleTree(delayContent, false);

            var currentTitleLabel = new Label
            {
                FontSize = 10,
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.Center
            };
            AutomationProperties.SetIsInAccessibleTree(currentTitleLabel, false);
            currentTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Label1");
            currentTitleLabel.SetBinding(Label.TextProperty, Translate("TrafficCurrent"));
            delayContent.Children.Add(currentTitleLabel);

            LabelTrafficCurrent = new Label
            {
                StyleId = nameof(LabelTrafficCurrent),
                FontSize = 22,
                HorizontalOptions = LayoutOptions.Center,
                Text = "...",
                VerticalOptions = LayoutOptions.End
            };
            AutomationProperties.SetIsInAccessibleTree(LabelTrafficCurrent, false);
            LabelTrafficCurrent.SetDynamicResource(VisualElement.StyleProperty, "Label9");
            delayContent.Children.Add(LabelTrafficCurrent);

            drivingTimeLabel.SetBinding(Label.TextProperty, new Binding(nameof(Label.Text), source: LabelTrafficCurrent));

            LayoutDelay.LeftContent = delayContent;

            var delayGrid = new Grid
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = new GridLength(0.7, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(0.9, GridUnitType.Star)}
                },
                RowDefinitions =
                {
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto}
                }
            };
            AutomationProperties.SetIsInAccessibleTree(delayGrid, false);

            var normalTitleLabel = new Label
            {
                FontSize = 10,
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(normalTitleLabel, 0);
            Grid.SetColumn(normalTitleLabel, 0);
            AutomationProperties.SetIsInAccessibleTree(normalTitleLabel, false);
            normalTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Label1");
            normalTitleLabel.SetBinding(Label.TextProperty, Translate("TrafficNormal"));
            delayGrid.Children.Add(normalTitleLabel);

            LabelTrafficNormal = new Label
            {
                StyleId = nameof(LabelTrafficNormal),
                FontSize = 19,
                HorizontalOptions = LayoutOptions.Center,
                Text = "...",
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(LabelTrafficNormal, 1);
            Grid.SetColumn(LabelTrafficNormal, 0);
            AutomationProperties.SetIsInAccessibleTree(LabelTrafficNormal, false);
            LabelTrafficNormal.SetDynamicResource(VisualElement.StyleProperty, "Label9");
            delayGrid.Children.Add(LabelTrafficNormal);

            var delayTitleLabel = new Label
            {
                FontSize = 10,
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(delayTitleLabel, 0);
            Grid.SetColumn(delayTitleLabel, 1);
            AutomationProperties.SetIsInAccessibleTree(delayTitleLabel, false);
            delayTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Label1");
            delayTitleLabel.SetBinding(Label.TextProperty, Translate("TrafficDelay"));
            delayGrid.Children.Add(delayTitleLabel);

            LabelTrafficDelay = new Label
            {
                StyleId = nameof(LabelTrafficDelay),
                FontSize = 19,
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(LabelTrafficDelay, 1);
            Grid.SetColumn(LabelTrafficDelay, 1);
            AutomationProperties.SetIsInAccessibleTree(LabelTrafficDelay, false);
            LabelTrafficDelay.SetDynamicResource(VisualElement.StyleProperty, "Label9");
            delayGrid.Children.Add(LabelTrafficDelay);

            LabelNotification = new Label
            {
                StyleId = nameof(LabelNotification),
                FontSize = 10,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(LabelNotification, 0);
            Grid.SetColumn(LabelNotification, 2);
            AutomationProperties.SetIsInAccessibleTree(LabelNotification, false);
            LabelNotification.SetDynamicResource(VisualElement.StyleProperty, "Label1");
            LabelNotification.SetBinding(Label.TextProperty, Translate("TrafficNotification"));
            delayGrid.Children.Add(LabelNotification);

            TrafficImage = new CustomImage
            {
                StyleId = nameof(TrafficImage),
                HeightRequest = 36,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(TrafficImage, 1);
            Grid.SetColumn(TrafficImage, 2);
            TrafficImage.SetDynamicResource(VisualElement.StyleProperty, "SignAttentionStyle");
            delayGrid.Children.Add(TrafficImage);

            LayoutDelay.RightContent = delayGrid;
            rootLayout.Children.Add(LayoutDelay);

            BottomLine = new Line
            {
                StyleId = nameof(BottomLine),
                Margin = new Thickness(0),
                HeightRequest = 1.00
            };
            AutomationProperties.SetIsInAccessibleTree(BottomLine, false);
            rootLayout.Children.Add(BottomLine);

            HyperLinkButtonContainer = new StackLayout
            {
                StyleId = nameof(HyperLinkButtonContainer),
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(10, 0),
                VerticalOptions = LayoutOptions.End
            };
            AutomationProperties.SetIsInAccessibleTree(HyperLinkButtonContainer, false);

            HyperLinkButton = new HyperLinkButton
            {
                StyleId = nameof(HyperLinkButton),
                FontSize = 14,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                IconSize = 20,
                IconSource = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.ChevronRightSmall.svg",
                VerticalOptions = LayoutOptions.Center
            };
            AutomationProperties.SetIsInAccessibleTree(HyperLinkButton, true);
            HyperLinkButton.SetBinding(HyperLinkButton.TextProperty, Translate("MoreDetails"));
            HyperLinkButton.SetDynamicResource(HyperLinkButton.TextColorProperty, "TELRARAOrange");
            HyperLinkButtonContainer.Children.Add(HyperLinkButton);
            rootLayout.Children.Add(HyperLinkButtonContainer);

            Content = rootLayout;

            BackgroundColor = Color.Transparent;
            AutomationProperties.SetIsInAccessibleTree(this, true);
        }

        /// <summary>
        /// Creates a TranslateExtension for the resource key and calls ProvideValue with a null
        /// service provider. The returned binding is what the labels and the link button use for
        /// localized text.
        /// </summary>
        private static BindingBase Translate(string key)
        {
            return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
