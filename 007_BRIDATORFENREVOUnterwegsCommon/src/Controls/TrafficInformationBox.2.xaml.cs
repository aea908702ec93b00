using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Displays a box with info/delay/warning with a traffic icon.
    /// </summary>
    public partial class TrafficInformationBox: ContentView
    {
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
        /// Builds the visual tree in code.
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

        private static BindingBase Translate(string key)
        {
            // ProvideValue receives null, so the translation binding is built without any service
            // provider context from the target element.
            return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
