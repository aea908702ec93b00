using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// NotificationBlock
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationBlock : ContentView
    {
        public NotificationBlock()
        {
            InitializeComponent();

            // The card is made visible as soon as it is created.
            IsVisible = true;
        }

        public ICommand LeftCommand
        {
            get { return (ICommand)GetValue(LeftCommandProperty); }
            set
            {
                // Equal values return early so no redundant change notification triggers another
                // rebuild. The same guard is used by each setter below.
                if (object.Equals(LeftCommand, value))
                    return;

                SetValue(LeftCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public string LeftText
        {
            get { return (string)GetValue(LeftTextProperty); }
            set
            {
                // Ordinal comparison: any difference in case or characters counts as a change and
                // updates the label.
                if (string.Equals(LeftText, value, StringComparison.Ordinal))
                    return;

                SetValue(LeftTextProperty, value);
                OnPropertyChanged();
            }
        }

        public RouteNotificationModel NotificationDetails
        {
            get { return (RouteNotificationModel)GetValue(NotificationDetailsProperty); }
            set
            {
                if (object.Equals(NotificationDetails, value))
                    return;

                SetValue(NotificationDetailsProperty, value);
                OnPropertyChanged();
            }
        }

        public object NotificationDetailsCommandParameter
        {
            get { return GetValue(NotificationDetailsCommandParameterProperty); }
            set
            {
                if (object.Equals(NotificationDetailsCommandParameter, value))
                    return;

                SetValue(NotificationDetailsCommandParameterProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand RightCommand
        {
            get { return (ICommand)GetValue(RightCommandProperty); }
            set
            {
                if (object.Equals(RightCommand, value))
                    return;

                SetValue(RightCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public string RightText
        {
            get { return (string)GetValue(RightTextProperty); }
            set
            {
                if (string.Equals(RightText, value, StringComparison.Ordinal))
                    return;

                SetValue(RightTextProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Rebuilds the card from NotificationDetails whenever a bound property changes, including
        /// changes raised by the setters' own OnPropertyChanged calls. A null NotificationDetails
        /// leaves the previous days, time and accessible name on screen.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == LeftTextProperty.PropertyName)
                _deleteLabel.Text = LeftText;
            else if (propertyName == RightTextProperty.PropertyName)
                _editLabel.Text = RightText;
            else if (propertyName == NotificationDetailsProperty.PropertyName && NotificationDetails != null)
            {
                // The escaped colon is needed because TimeSpan custom formats treat ':' as a
                // special character. The hour is not zero-padded, so 7:05 shows as "7:05", not
                // "07:05".
                var timeStart = NotificationDetails.TimeFrom.ToString("h\\:mm");
                var timeEnd = NotificationDetails.TimeTo.ToString("h\\:mm");
                var aaDays = string.Empty;
                TimeText.Text = NotificationDetails.TimeFullDay ? TranslationHelper.GetResource(TranslationKeys.RouteFullTime) : $"{timeStart} - {timeEnd}";
                // Every day button is hidden first, so each case only has to show bridator own; without
                // this, buttons from an earlier value would stay visible when the card is reused.
                UnselectAllButtons();

                var to = TranslationHelper.GetResource(TranslationKeys.RouteTo);

                // Named ranges are matched by exact value before the default case. A value equal
                // to a range gets one combined button, not one button per day.
                switch (NotificationDetails.Days)
                {
                    case RouteDays.FullWeek:
                        BtnMonToSun.IsVisible = true;
                        aaDays = $"{TranslationHelper.GetResource("RouteMonday")} {to} {TranslationHelper.GetResource("RouteSunday")}";
                        break;

                    case RouteDays.Weekdays:
                        BtnMonToFri.IsVisible = true;
                        aaDays = $"{TranslationHelper.GetResource("RouteMonday")} {to} {TranslationHelper.GetResource("RouteFriday")}";
                        break;

                    case RouteDays.MondayToThursday:
                        BtnMonToThu.IsVisible = true;
                        aaDays = $"{TranslationHelper.GetResource("RouteMonday")} {to} {TranslationHelper.GetResource("RouteThursday")}";
                        break;

                    case RouteDays.FridayToSunday:
                        BtnFriToSun.IsVisible = true;
                        aaDays = $"{TranslationHelper.GetResource("RouteFriday")} {to} {TranslationHelper.GetResource("RouteSunday")}";
                        break;

                    case RouteDays.Weekend:
                        BtnSatToSun.IsVisible = true;
                        aaDays = $"{TranslationHelper.GetResource("RouteSaturday")} {to} {TranslationHelper.GetResource("RouteSunday")}";
                        break;

                    // Any other combination shows one button per set flag. For Monday | Wednesday,
                    // only BtnMon and BtnWed show, and the spoken days are the two translated
                    // names joined with ", ".
                    default:
                        BtnMon.IsVisible = NotificationDetails.Days.HasFlag(RouteDays.Monday);
                        BtnTue.IsVisible = NotificationDetails.Days.HasFlag(RouteDays.Tuesday);
                        BtnWed.IsVisible = NotificationDetails.Days.HasFlag(RouteDays.Wednesday);
                        BtnThu.IsVisible = NotificationDetails.Days.HasFlag(RouteDays.Thursday);
                        BtnFri.IsVisible = NotificationDetails.Days.HasFlag(RouteDays.Friday);
                        BtnSat.IsVisible = NotificationDetails.Days.HasFlag(RouteDays.Saturday);
                        BtnSun.IsVisible = NotificationDetails.Days.HasFlag(RouteDays.Sunday);
                        // Flags with no description are dropped before translation, and the Trim
                        // removes leftover spaces and commas from the ends of the joined text.
                        aaDays = string.Join(", ",
                            EnumFlagsHelper.GetAssignedFlags(NotificationDetails.Days).Select(x => CommonHelper.GetDescription(x)).Where(x => x != null).Select(x => TranslationHelper.GetResource(x))).Trim(new[] { ' ', ',' });
                        break;
                }

                // The spoken time uses translated "from", "to" and clock words instead of the
                // visual "h:mm - h:mm" text, so a screen reader reads it as a phrase.
                var timeSpan = NotificationDetails.TimeFullDay ? TranslationHelper.GetResource(TranslationKeys.RouteFullTime) : $"{TranslationHelper.GetResource(TranslationKeys.RouteFrom)} {timeStart} {TranslationHelper.GetResource(TranslationKeys.RouteTo)} {timeEnd} {TranslationHelper.GetResource(TranslationKeys.RouteClock)}";
                // The name is set on Main, so screen readers announce the whole card as one
                // element reading days, then time.
                Main.SetValue(AutomationProperties.NameProperty, $"{aaDays}, {timeSpan}");
            }
        }

        private void Delete_Tapped(object sender, EventArgs e)
        {
            // The tapped card sends bridator own command parameter to the delete command. Nothing
            // happens if no command is bound.
            LeftCommand?.Execute(NotificationDetailsCommandParameter);
        }

        private void Edit_Tapped(object sender, EventArgs e)
        {
            RightCommand?.Execute(NotificationDetailsCommandParameter);
        }

        private void UnselectAllButtons()
        {
            BtnFriToSun.IsVisible = false;
            BtnMonToFri.IsVisible = false;
            BtnMonToSun.IsVisible = false;
            BtnMonToThu.IsVisible = false;
            BtnSatToSun.IsVisible = false;
            BtnSun.IsVisible = false;
            BtnMon.IsVisible = false;
            BtnTue.IsVisible = false;
            BtnWed.IsVisible = false;
            BtnThu.IsVisible = false;
            BtnFri.IsVisible = false;
            BtnSat.IsVisible = false;
        }

#pragma warning disable CS1591
        private Frame Main;
        private FlexLayout _daysContainer;
        private CustomButton BtnMonToThu;
        private CustomButton BtnMonToFri;
        private CustomButton BtnMonToSun;
        private CustomButton BtnFriToSun;
        private CustomButton BtnSatToSun;
        private CustomButton BtnMon;
        private CustomButton BtnTue;
        private CustomButton BtnWed;
        private CustomButton BtnThu;
        private CustomButton BtnFri;
        private CustomButton BtnSat;
        private CustomButton BtnSun;
        private Label TimeText;
        private Label _deleteLabel;
        private Label _editLabel;

        [System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            Xamarin.Forms.Internals.INameScope nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);

            var buttonStyle = new Style(typeof(CustomButton));
            buttonStyle.Setters.Add(new Setter { Property = CustomButton.FontAttributesProperty, Value = new FontAttributesConverter().ConvertFromInvariantString("700") });
            buttonStyle.Setters.Add(new Setter { Property = CustomButton.FontSizeProperty, Value = 14d });
            buttonStyle.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            buttonStyle.Setters.Add(new Setter { Property = CustomButton.FontFamilyProperty, Value = "Open Sans Semi Bold" });
            buttonStyle.Setters.Add(new Setter { Property = VisualElement.StyleProperty, Value = new Xamarin.Forms.Internals.DynamicResource("CustomButton6_1") });
            buttonStyle.Setters.Add(new Setter { Property = CustomButton.IsInAccessibleTreeProperty, Value = false });
            Resources.Add(buttonStyle);

            var converterStyle = new Style(typeof(StringConcatenateConverter));
            converterStyle.Setters.Add(new Setter { Property = AutomationProperties.IsInAccessibleTreeProperty, Value = (bool?)false });
            Resources.Add(converterStyle);

            Main = new Frame {
                Margin = new Thickness(15, 5),
                Padding = new Thickness(0),
                CornerRadius = 5f,
                HasShadow = false
            };
            AutomationProperties.SetIsInAccessibleTree(Main, true);
            Main.SetDynamicResource(VisualElement.StyleProperty, "Frame3_1");

            var contentGrid = new Grid {
                Margin = new Thickness(10, 5, 10, 0),
                ColumnDefinitions = new ColumnDefinitionCollection {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                ColumnSpacing = 0,
                IsClippedToBounds = true,
                RowDefinitions = new RowDefinitionCollection {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var calendarImage = new CustomImage {
                Margin = new Thickness(0, 5, 0, 0),
                HeightRequest = 32,
                WidthRequest = 32,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(calendarImage, 0);
            Grid.SetColumn(calendarImage, 0);
            calendarImage.SetValue(CustomImage.IconSourceProperty, "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Calendar.svg");
            calendarImage.SetValue(CustomImage.OldColorProperty, "");
            calendarImage.SetDynamicResource(VisualElement.StyleProperty, "CustomImage7");
            contentGrid.Children.Add(calendarImage);

            _daysContainer = new FlexLayout {
                Margin = new Thickness(7, 0, 0, 0),
                Padding = new Thickness(2, 0),
                AlignContent = FlexAlignContent.Start,
                Direction = FlexDirection.Row,
                FlowDirection = FlowDirection.LeftToRight,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                JustifyContent = FlexJustify.Start,
                VerticalOptions = LayoutOptions.Start,
                Wrap = FlexWrap.Wrap
            };
            Grid.SetRow(_daysContainer, 0);
            Grid.SetColumn(_daysContainer, 1);

            BtnMonToThu = CreateRangeButton(40, "RouteMondayShort", "RouteThursdayShort", nameScope);
            BtnMonToFri = CreateRangeButton(42, "RouteMondayShort", "RouteFridayShort", nameScope);
            BtnMonToSun = CreateRangeButton(42, "RouteMondayShort", "RouteSundayShort", nameScope);
            BtnFriToSun = CreateRangeButton(42, "RouteFridayShort", "RouteSundayShort", nameScope);
            BtnSatToSun = CreateRangeButton(42, "RouteSaturdayShort", "RouteSundayShort", nameScope);
            BtnMon = CreateDayButton("RouteMondayShort");
            BtnTue = CreateDayButton("RouteTuesdayShort");
            BtnWed = CreateDayButton("RouteWednesdayShort");
            BtnThu = CreateDayButton("RouteThursdayShort");
            BtnFri = CreateDayButton("RouteFridayShort");
            BtnSat = CreateDayButton("RouteSaturdayShort");
            BtnSun = CreateDayButton("RouteSundayShort");

            _daysContainer.Children.Add(BtnMonToThu);
            _daysContainer.Children.Add(BtnMonToFri);
            _daysContainer.Children.Add(BtnMonToSun);
            _daysContainer.Children.Add(BtnFriToSun);
            _daysContainer.Children.Add(BtnSatToSun);
            _daysContainer.Children.Add(BtnMon);
            _daysContainer.Children.Add(BtnTue);
            _daysContainer.Children.Add(BtnWed);
            _daysContainer.Children.Add(BtnThu);
            _daysContainer.Children.Add(BtnFri);
            _daysContainer.Children.Add(BtnSat);
            _daysContainer.Children.Add(BtnSun);
            contentGrid.Children.Add(_daysContainer);

            var timeImage = new CustomImage {
                HeightRequest = 32,
                WidthRequest = 32
            };
            Grid.SetRow(timeImage, 1);
            Grid.SetColumn(timeImage, 0);
            timeImage.SetValue(CustomImage.OldColorProperty, "#03488D");
            timeImage.SetValue(CustomImage.IconSourceProperty, "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Time.svg");
            timeImage.SetDynamicResource(VisualElement.StyleProperty, "CustomImage7");
            contentGrid.Children.Add(timeImage);

            TimeText = new Label {
                Margin = new Thickness(15, 7)
            };
            Grid.SetRow(TimeText, 1);
            Grid.SetColumn(TimeText, 1);
            AutomationProperties.SetIsInAccessibleTree(TimeText, false);
            TimeText.SetDynamicResource(VisualElement.StyleProperty, "Label7");
            contentGrid.Children.Add(TimeText);

            var line = new Line {
                Margin = new Thickness(0, 2),
                HeightRequest = 1
            };
            Grid.SetRow(line, 2);
            Grid.SetColumn(line, 0);
            Grid.SetColumnSpan(line, 2);
            contentGrid.Children.Add(line);

            var actionsGrid = new Grid {
                Margin = new Thickness(10, 6, 10, 14),
                ColumnDefinitions = new ColumnDefinitionCollection {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(actionsGrid, 3);
            Grid.SetColumn(actionsGrid, 0);
            Grid.SetColumnSpan(actionsGrid, 2);

            _deleteLabel = new Label {
                FontSize = 14,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(_deleteLabel, 0);
            _deleteLabel.SetDynamicResource(VisualElement.StyleProperty, "Label22");
            var deleteTap = new TapGestureRecognizer();
            deleteTap.Tapped += Delete_Tapped;
            _deleteLabel.GestureRecognizers.Add(deleteTap);
            actionsGrid.Children.Add(_deleteLabel);

            _editLabel = new Label {
                FontSize = 14,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(_editLabel, 1);
            _editLabel.SetDynamicResource(VisualElement.StyleProperty, "Label22");
            var editTap = new TapGestureRecognizer();
            editTap.Tapped += Edit_Tapped;
            _editLabel.GestureRecognizers.Add(editTap);
            actionsGrid.Children.Add(_editLabel);

            contentGrid.Children.Add(actionsGrid);

            RegisterName(nameScope, "Main", Main);
            RegisterName(nameScope, "_daysContainer", _daysContainer);
            RegisterName(nameScope, "BtnMonToThu", BtnMonToThu);
            RegisterName(nameScope, "BtnMonToFri", BtnMonToFri);
            RegisterName(nameScope, "BtnMonToSun", BtnMonToSun);
            RegisterName(nameScope, "BtnFriToSun", BtnFriToSun);
            RegisterName(nameScope, "BtnSatToSun", BtnSatToSun);
            RegisterName(nameScope, "BtnMon", BtnMon);
            RegisterName(nameScope, "BtnTue", BtnTue);
            RegisterName(nameScope, "BtnWed", BtnWed);
            RegisterName(nameScope, "BtnThu", BtnThu);
            RegisterName(nameScope, "BtnFri", BtnFri);
            RegisterName(nameScope, "BtnSat", BtnSat);
            RegisterName(nameScope, "BtnSun", BtnSun);
            RegisterName(nameScope, "TimeText", TimeText);
            RegisterName(nameScope, "_deleteLabel", _deleteLabel);
            RegisterName(nameScope, "_editLabel", _editLabel);

            Main.Content = contentGrid;
            Content = Main;
        }

        private CustomButton CreateRangeButton(double iOSHeight, string firstDayKey, string lastDayKey, Xamarin.Forms.Internals.INameScope nameScope) {
            var button = new CustomButton { HeightRequest = PlatformHeight(iOSHeight, 46) };

            var converter = new StringConcatenateConverter();
            converter.SetBinding(StringConcatenateConverter.String1Property, Translate(firstDayKey));
            converter.SetValue(StringConcatenateConverter.String2Property, "-");
            converter.SetBinding(StringConcatenateConverter.String3Property, Translate(lastDayKey));

            var serviceProvider = new Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            serviceProvider.Add(typeof(Xamarin.Forms.Xaml.IProvideValueTarget),
                new Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { button, this }, CustomButton.TextProperty, nameScope));
            button.Text = (string)((Xamarin.Forms.Xaml.IMarkupExtension)converter).ProvideValue(serviceProvider);
            return button;
        }

        private static CustomButton CreateDayButton(string dayKey) {
            var button = new CustomButton { HeightRequest = PlatformHeight(42, 46) };
            button.SetBinding(CustomButton.TextProperty, Translate(dayKey));
            return button;
        }

        private static BindingBase Translate(string key) {
            return ((Xamarin.Forms.Xaml.IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static double PlatformHeight(double iOS, double android) {
            switch (Device.RuntimePlatform) {
                case Device.iOS:
                    return iOS;
                case Device.Android:
                    return android;
                default:
                    return (double)VisualElement.HeightRequestProperty.DefaultValue;
            }
        }

        private static void RegisterName(Xamarin.Forms.Internals.INameScope nameScope, string name, Element element) {
            nameScope.RegisterName(name, element);
            if (element.StyleId == null) {
                element.StyleId = name;
            }
        }
#pragma warning restore CS1591

		/// <summary>
		/// Left action of the card; the layout is expected to bind to it. Default is null, so the
		/// button does nothing until a command is bound.
		/// </summary>
		public static readonly BindableProperty LeftCommandProperty =
		BindableProperty.Create(
		propertyName: "LeftCommand",
		returnType: typeof(ICommand),
		declaringType: typeof(NotificationBlock),
		defaultValue: default(ICommand));

		public static readonly BindableProperty LeftTextProperty =
		BindableProperty.Create(
		propertyName: "LeftText",
		returnType: typeof(string),
		declaringType: typeof(NotificationBlock),
		defaultValue: default(string));

		/// <summary>
		/// This object is meant to be passed to both commands. It is separate from
		/// NotificationDetails, so the page chooses what identifies the alert.
		/// </summary>
		public static readonly BindableProperty NotificationDetailsCommandParameterProperty =
		BindableProperty.Create(
		propertyName: "NotificationDetailsCommandParameter",
		returnType: typeof(object),
		declaringType: typeof(NotificationBlock),
		defaultValue: default(object));

		/// <summary>
		/// The alert being shown. It defaults to null, so the layout's bindings must handle a card
		/// that has no alert yet.
		/// </summary>
		public static readonly BindableProperty NotificationDetailsProperty =
		BindableProperty.Create(
		propertyName: "NotificationDetails",
		returnType: typeof(RouteNotificationModel),
		declaringType: typeof(NotificationBlock),
		defaultValue: null);

		public static readonly BindableProperty RightCommandProperty =
		BindableProperty.Create(
		propertyName: "RightCommand",
		returnType: typeof(ICommand),
		declaringType: typeof(NotificationBlock),
		defaultValue: default(ICommand));

		/// <summary>
		/// Caption for the right action, for example delete. It stays null until a caption is set.
		/// </summary>
		public static readonly BindableProperty RightTextProperty =
		BindableProperty.Create(
		propertyName: "RightText",
		returnType: typeof(string),
		declaringType: typeof(NotificationBlock),
		defaultValue: default(string));
    }
}
