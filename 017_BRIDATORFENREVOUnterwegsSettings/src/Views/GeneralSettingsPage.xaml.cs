/*
 * Builds the general settings screen in code: a language picker row, a grid of vehicle-type
 * checkboxes, an electric-vehicle switch with its description, and a theme picker, split by styled
 * dividers inside a scroll view. Values flow through bindings to the binding context (Languages,
 * SelectedLanguage, vehicle flags, HasElectricVehicle, AppThemes, CurrentAppTheme), and texts come
 * through translation bindings. Row tap handlers act on the picker and switch fields, which
 * InitializeComponent creates and wires.
 */
using System;
using System.Collections.Generic;
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using Syncfusion.XForms.Buttons;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.SettingsModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralSettingsPage : BaseSettingsContentPage
    {
        public GeneralSettingsPage()
        {
            InitializeComponent();
        }

        private void EStackLayout_Tapped(object sender, EventArgs e)
        {
            // Flipping IsOn pushes the new value into HasElectricVehicle through the TwoWay
            // binding; both the switch row and the description row route their taps here.
            ESwitch.IsOn = !ESwitch.IsOn;
        }

        void LanguageStackLayout_Tapped(System.Object sender, System.EventArgs e)
        {
            // Focusing a Picker opens bridator choice list, so a tap anywhere on the row opens it.
            LanguagePicker.Focus();
        }
        
        private void ThemeStackLayout_Tapped(object sender, EventArgs e)
        {
            ThemePicker.Focus();
        }

        private BorderlessPicker LanguagePicker;
        private BorderlessPicker ThemePicker;
        private SfSwitch ESwitch;
        private Label _electricVehicleLabel;
        private Label OnboardingContrastLabel;

        private void InitializeComponent() {
            SetBinding(Page.TitleProperty, Translate("GeneralSettings"));
            AutomationProperties.SetIsInAccessibleTree(this, false);

            var rootLayout = new StackLayout { Spacing = 0 };
            AutomationProperties.SetIsInAccessibleTree(rootLayout, false);

            // Language row
            var languageLayout = new StackLayout();
            AutomationProperties.SetIsInAccessibleTree(languageLayout, false);
            languageLayout.SetDynamicResource(VisualElement.StyleProperty, "StackLayout3");
            var languageTap = new TapGestureRecognizer();
            languageTap.Tapped += LanguageStackLayout_Tapped;
            languageLayout.GestureRecognizers.Add(languageTap);

            LanguagePicker = new BorderlessPicker { Margin = new Thickness(16, 0, 0, 0) };
            AutomationProperties.SetIsInAccessibleTree(LanguagePicker, true);
            LanguagePicker.SetBinding(AutomationProperties.NameProperty, Translate("LanguageSelection"));
            LanguagePicker.SetBinding(Picker.ItemsSourceProperty, new Binding("Languages"));
            LanguagePicker.SetBinding(Picker.SelectedIndexProperty, new Binding("SelectedLanguage"));
            LanguagePicker.SetDynamicResource(VisualElement.StyleProperty, "Picker1");
            languageLayout.Children.Add(LanguagePicker);

            var flagImage = new CustomImage { Margin = new Thickness(6, 0, 0, 0), HeightRequest = 24 };
            AutomationProperties.SetIsInAccessibleTree(flagImage, false);
            flagImage.SetBinding(CustomImage.IconSourceProperty, Translate("Flag"));
            flagImage.VerticalOptions = LayoutOptions.Center;
            flagImage.WidthRequest = 24;
            languageLayout.Children.Add(flagImage);

            var languageEditImage = new CustomImage { Margin = new Thickness(0, 0, 17, 0), HeightRequest = 24 };
            AutomationProperties.SetIsInAccessibleTree(languageEditImage, false);
            languageEditImage.HorizontalOptions = LayoutOptions.EndAndExpand;
            languageEditImage.SetValue(CustomImage.IconSourceProperty, "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Edit.svg");
            languageEditImage.SetValue(CustomImage.OldColorProperty, "white");
            languageEditImage.SetDynamicResource(VisualElement.StyleProperty, "CustomImage5");
            languageEditImage.VerticalOptions = LayoutOptions.Center;
            languageEditImage.WidthRequest = 24;
            languageLayout.Children.Add(languageEditImage);
            rootLayout.Children.Add(languageLayout);

            rootLayout.Children.Add(CreateSeparator());

            // Vehicles header
            var vehiclesLabel = new Label { Margin = new Thickness(16, 16, 0, 16) };
            vehiclesLabel.SetBinding(AutomationProperties.HelpTextProperty, Translate("AccessibilityHeader"));
            AutomationProperties.SetIsInAccessibleTree(vehiclesLabel, true);
            vehiclesLabel.HorizontalTextAlignment = TextAlignment.Start;
            vehiclesLabel.SetDynamicResource(VisualElement.StyleProperty, "Label12");
            vehiclesLabel.SetBinding(Label.TextProperty, Translate("MyVehicles"));
            vehiclesLabel.VerticalOptions = LayoutOptions.Center;
            rootLayout.Children.Add(vehiclesLabel);

            // Vehicle grid
            var vehicleGrid = new Grid { Margin = new Thickness(16, 0, 0, 16) };
            AutomationProperties.SetIsInAccessibleTree(vehicleGrid, false);
            vehicleGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
            vehicleGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
            vehicleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            vehicleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.3, GridUnitType.Star) });

            var lightVehicleIcon = new RelativeLayout();
            Grid.SetRow(lightVehicleIcon, 0);
            Grid.SetColumn(lightVehicleIcon, 0);
            AutomationProperties.SetIsInAccessibleTree(lightVehicleIcon, false);
            lightVehicleIcon.HorizontalOptions = LayoutOptions.EndAndExpand;
            lightVehicleIcon.VerticalOptions = LayoutOptions.Center;

            var lightConeImage = new CustomImage { HorizontalOptions = LayoutOptions.Fill };
            lightConeImage.SetValue(CustomImage.IconSourceProperty, "BRIDATOR.FENREVO.Unterwegs.Common.Resources.TrafficCone.svg");
            lightConeImage.VerticalOptions = LayoutOptions.Fill;
            lightConeImage.WidthRequest = 60;
            ((IList<View>)lightVehicleIcon.Children).Add(lightConeImage);

            var lightWeightImage = new CustomImage { Margin = new Thickness(40, 35, 0, 0) };
            AutomationProperties.SetIsInAccessibleTree(lightWeightImage, false);
            lightWeightImage.HeightRequest = 42;
            lightWeightImage.HorizontalOptions = LayoutOptions.Center;
            lightWeightImage.SetValue(CustomImage.IconSourceProperty, "BRIDATOR.FENREVO.Unterwegs.Common.Resources.WeightHanging.svg");
            lightWeightImage.VerticalOptions = LayoutOptions.End;
            ((IList<View>)lightVehicleIcon.Children).Add(lightWeightImage);

            var lightWeightLabel = new Label { Margin = new Thickness(10, 79, 5, 0) };
            AutomationProperties.SetIsInAccessibleTree(lightWeightLabel, false);
            lightWeightLabel.SetDynamicResource(VisualElement.StyleProperty, "Label3");
            lightWeightLabel.SetBinding(Label.TextProperty, Translate("VehicleTypeUnder35t"));
            ((IList<View>)lightVehicleIcon.Children).Add(lightWeightLabel);
            vehicleGrid.Children.Add(lightVehicleIcon);

            var lightVehicleList = new StackLayout();
            Grid.SetRow(lightVehicleList, 0);
            Grid.SetColumn(lightVehicleList, 1);
            AutomationProperties.SetIsInAccessibleTree(lightVehicleList, false);
            lightVehicleList.HorizontalOptions = LayoutOptions.Start;
            ApplyPlatformSpacing(lightVehicleList);
            lightVehicleList.Children.Add(CreateVehicleCheckBox("VehicleTypeCar", "VehicleCar"));
            lightVehicleList.Children.Add(CreateVehicleCheckBox("VehicleTypeMotorcycle", "VehicleMotorcycle"));
            lightVehicleList.Children.Add(CreateVehicleCheckBox("VehicleTypeCamperUnder35t", "VehicleCamper"));
            vehicleGrid.Children.Add(lightVehicleList);

            var heavyVehicleIcon = new RelativeLayout();
            Grid.SetRow(heavyVehicleIcon, 1);
            Grid.SetColumn(heavyVehicleIcon, 0);
            AutomationProperties.SetIsInAccessibleTree(heavyVehicleIcon, false);
            heavyVehicleIcon.HorizontalOptions = LayoutOptions.End;
            heavyVehicleIcon.VerticalOptions = LayoutOptions.Center;

            var heavyConeImage = new CustomImage { HorizontalOptions = LayoutOptions.Fill };
            heavyConeImage.SetValue(CustomImage.IconSourceProperty, "BRIDATOR.FENREVO.Unterwegs.Common.Resources.TrafficCone.svg");
            heavyConeImage.VerticalOptions = LayoutOptions.Fill;
            heavyConeImage.WidthRequest = 60;
            ((IList<View>)heavyVehicleIcon.Children).Add(heavyConeImage);

            var heavyWeightImage = new CustomImage { Margin = new Thickness(30, 20, 0, 0) };
            AutomationProperties.SetIsInAccessibleTree(heavyWeightImage, false);
            heavyWeightImage.HeightRequest = 59;
            heavyWeightImage.HorizontalOptions = LayoutOptions.Center;
            heavyWeightImage.SetValue(CustomImage.IconSourceProperty, "BRIDATOR.FENREVO.Unterwegs.Common.Resources.WeightHanging.svg");
            heavyWeightImage.VerticalOptions = LayoutOptions.End;
            ((IList<View>)heavyVehicleIcon.Children).Add(heavyWeightImage);

            var heavyWeightLabel = new Label { Margin = new Thickness(10, 79, 5, 0) };
            AutomationProperties.SetIsInAccessibleTree(heavyWeightLabel, false);
            heavyWeightLabel.SetDynamicResource(VisualElement.StyleProperty, "Label3");
            heavyWeightLabel.SetBinding(Label.TextProperty, Translate("VehicleTypeOver35t"));
            ((IList<View>)heavyVehicleIcon.Children).Add(heavyWeightLabel);
            vehicleGrid.Children.Add(heavyVehicleIcon);

            var heavyVehicleList = new StackLayout();
            Grid.SetRow(heavyVehicleList, 1);
            Grid.SetColumn(heavyVehicleList, 1);
            AutomationProperties.SetIsInAccessibleTree(heavyVehicleList, false);
            heavyVehicleList.HorizontalOptions = LayoutOptions.Start;
            ApplyPlatformSpacing(heavyVehicleList);
            heavyVehicleList.Children.Add(CreateVehicleCheckBox("VehicleTypeTruck", "VehicleTruck"));
            heavyVehicleList.Children.Add(CreateVehicleCheckBox("VehicleTypeBus", "VehicleBus"));
            heavyVehicleList.Children.Add(CreateVehicleCheckBox("VehicleTypeCamperOver35t", "VehicleCamper"));
            vehicleGrid.Children.Add(heavyVehicleList);
            rootLayout.Children.Add(vehicleGrid);

            rootLayout.Children.Add(CreateSeparator());

            // Electric vehicle row
            var electricLayout = new StackLayout { Margin = new Thickness(16, 14, 0, 5) };
            AutomationProperties.SetIsInAccessibleTree(electricLayout, false);
            electricLayout.Orientation = StackOrientation.Horizontal;
            var electricTap = new TapGestureRecognizer();
            electricTap.Tapped += EStackLayout_Tapped;
            electricLayout.GestureRecognizers.Add(electricTap);

            _electricVehicleLabel = new Label();
            AutomationProperties.SetIsInAccessibleTree(_electricVehicleLabel, false);
            _electricVehicleLabel.HorizontalTextAlignment = TextAlignment.Start;
            _electricVehicleLabel.SetDynamicResource(VisualElement.StyleProperty, "Label12");
            _electricVehicleLabel.SetBinding(Label.TextProperty, Translate("OnboardingElectricVehicle"));
            _electricVehicleLabel.VerticalOptions = LayoutOptions.Center;
            electricLayout.Children.Add(_electricVehicleLabel);

            ESwitch = new SfSwitch { Margin = new Thickness(0, 0, 16, 0) };
            AutomationProperties.SetIsInAccessibleTree(ESwitch, true);
            ESwitch.SetBinding(AutomationProperties.NameProperty, new Binding("Text", source: _electricVehicleLabel));
            ESwitch.HorizontalOptions = LayoutOptions.EndAndExpand;
            ESwitch.SetBinding(SfSwitch.IsOnProperty, new Binding("HasElectricVehicle", BindingMode.TwoWay));
            string switchStyleKey = Device.RuntimePlatform == Device.Android
                ? "SfSwitch2_1"
                : Device.RuntimePlatform == Device.iOS ? "SfSwitch2_2" : null;
            if (switchStyleKey != null)
                ESwitch.Style = (Style)GetStaticResource(switchStyleKey);
            ESwitch.SetValue(SfSwitch.VisualTypeProperty, VisualType.Default);
            electricLayout.Children.Add(ESwitch);
            rootLayout.Children.Add(electricLayout);

            var electricDescriptionLayout = new StackLayout { Margin = new Thickness(16, 0, 0, 16) };
            AutomationProperties.SetIsInAccessibleTree(electricDescriptionLayout, false);
            var electricDescriptionTap = new TapGestureRecognizer();
            electricDescriptionTap.Tapped += EStackLayout_Tapped;
            electricDescriptionLayout.GestureRecognizers.Add(electricDescriptionTap);

            OnboardingContrastLabel = new Label { Margin = new Thickness(0, 0, 16, 0) };
            AutomationProperties.SetIsInAccessibleTree(OnboardingContrastLabel, true);
            OnboardingContrastLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            OnboardingContrastLabel.HorizontalTextAlignment = TextAlignment.Start;
            OnboardingContrastLabel.SetDynamicResource(VisualElement.StyleProperty, "Label1");
            OnboardingContrastLabel.SetBinding(Label.TextProperty, Translate("OnboardingElectricVehicleDescription"));
            OnboardingContrastLabel.VerticalOptions = LayoutOptions.Center;
            electricDescriptionLayout.Children.Add(OnboardingContrastLabel);
            rootLayout.Children.Add(electricDescriptionLayout);

            rootLayout.Children.Add(CreateSeparator());

            // Theme row
            var themeLayout = new StackLayout();
            AutomationProperties.SetIsInAccessibleTree(themeLayout, false);
            themeLayout.SetDynamicResource(VisualElement.StyleProperty, "StackLayout3");
            var themeTap = new TapGestureRecognizer();
            themeTap.Tapped += ThemeStackLayout_Tapped;
            themeLayout.GestureRecognizers.Add(themeTap);

            var themeLabel = new Label { Margin = new Thickness(16, 0, 0, 0) };
            themeLabel.SetBinding(AutomationProperties.HelpTextProperty, Translate("AccessibilityHeader"));
            AutomationProperties.SetIsInAccessibleTree(themeLabel, true);
            themeLabel.SetDynamicResource(VisualElement.StyleProperty, "Label12");
            themeLabel.SetBinding(Label.TextProperty, Translate("AppTheme"));
            themeLabel.VerticalOptions = LayoutOptions.Center;
            themeLayout.Children.Add(themeLabel);

            ThemePicker = new BorderlessPicker { Margin = new Thickness(5, 0, 0, 0) };
            AutomationProperties.SetIsInAccessibleTree(ThemePicker, true);
            ThemePicker.SetValue(Picker.FontAttributesProperty, new FontAttributesConverter().ConvertFromInvariantString("700"));
            ThemePicker.FontFamily = "Open Sans Bold";
            ThemePicker.FontSize = 14;
            ThemePicker.HorizontalOptions = LayoutOptions.FillAndExpand;
            ThemePicker.SetBinding(Picker.ItemsSourceProperty, new Binding("AppThemes"));
            ThemePicker.SetBinding(Picker.SelectedIndexProperty, new Binding("CurrentAppTheme"));
            ThemePicker.SetDynamicResource(VisualElement.StyleProperty, "Picker2_1");
            ThemePicker.VerticalOptions = LayoutOptions.Center;
            ThemePicker.VerticalTextAlignment = TextAlignment.Center;
            themeLayout.Children.Add(ThemePicker);

            var themeEditImage = new CustomImage { Margin = new Thickness(0, 0, 17, 0), HeightRequest = 24 };
            AutomationProperties.SetIsInAccessibleTree(themeEditImage, false);
            themeEditImage.HorizontalOptions = LayoutOptions.End;
            themeEditImage.SetValue(CustomImage.IconSourceProperty, "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Edit.svg");
            themeEditImage.SetValue(CustomImage.OldColorProperty, "white");
            themeEditImage.SetDynamicResource(VisualElement.StyleProperty, "CustomImage5");
            themeEditImage.VerticalOptions = LayoutOptions.Center;
            themeEditImage.WidthRequest = 24;
            themeLayout.Children.Add(themeEditImage);
            rootLayout.Children.Add(themeLayout);

            rootLayout.Children.Add(CreateSeparator());

            var scrollView = new ScrollView { Content = rootLayout };
            Content = scrollView;
        }

        private static BindingBase Translate(string key) {
            // Produces the same binding the TranslateExtension would supply in XAML, calling
            // ProvideValue with no service provider.
            return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static BoxView CreateSeparator() {
            var separator = new BoxView();
            AutomationProperties.SetIsInAccessibleTree(separator, false);
            separator.SetDynamicResource(VisualElement.StyleProperty, "BoxView1");
            return separator;
        }

        private static CustomCheckBox CreateVehicleCheckBox(string isCheckedPath, string textKey) {
            var checkBox = new CustomCheckBox();
            AutomationProperties.SetIsInAccessibleTree(checkBox, true);
            checkBox.SetBinding(CustomCheckBox.IsCheckedProperty, new Binding(isCheckedPath));
            checkBox.SetBinding(CustomCheckBox.TextProperty, Translate(textKey));
            return checkBox;
        }

        /// <summary>
        /// Negative spacing, -5 on Android and -15 on iOS, tightens the checkbox rows; other
        /// platforms keep the default spacing.
        /// </summary>
        private static void ApplyPlatformSpacing(StackLayout layout) {
            if (Device.RuntimePlatform == Device.Android)
                layout.Spacing = -5;
            else if (Device.RuntimePlatform == Device.iOS)
                layout.Spacing = -15;
        }

        private object GetStaticResource(string key) {
            // The page's own resources are checked first, and application resources are the
            // fallback.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
