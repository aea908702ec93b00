using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

#pragma warning disable CS1591

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls {
	
	
	/// <summary>
	/// NotificationBlock
	/// </summary>
    public partial class NotificationBlock : ContentView {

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
    }
}
#pragma warning restore CS1591
