/*
 * Wires per-item templates for traffic messages, rest areas, e-station parking info, active tolls
 * and pay-later products into bindable layouts declared in XAML, and mirrors two view-model values
 * through bindable properties. When the bound notifications flag turns true, OnPropertyChanged
 * creates the notifications bottom sheet once on the main thread, hands it the page's binding
 * context and shows it as BottomSheetContent. OnBindingContextChanged keeps that sheet's context
 * in step afterwards. When the bound scroll index changes to a valid position, the traffic
 * container is opened, the scroll view centres on that traffic box, and the index is reset to -1.
 * Template background colors are resolved from page resources first, then from application
 * resources.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Themes;
using BRIDATOR.FENREVO.Unterwegs.Common.Themes.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.Models;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views.BottomSheets;
using DllCommon = BRIDATOR.FENREVO.Unterwegs.Common;
using Prism.Ioc;
using Syncfusion.ListView.XForms;
using System;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class RouteInformationDetailsPage : BaseContentPage
{
    /// <summary>
    /// Null until notifications are first shown; after that the same instance is reused and
    /// re-bound whenever the page's BindingContext changes.
    /// </summary>
    private RouteNotificationsDetailsBottomSheetView _routeNotificationsDetailsBottomSheetView;

    public RouteInformationDetailsPage()
    {
        InitializeComponent();
        // Templates must be assigned after InitializeComponent, because that call is what fills
        // the named XAML fields such as _trafficStackLayout.
        BindableLayout.SetItemTemplate(_trafficStackLayout, CreateTrafficTemplate());
        BindableLayout.SetItemTemplate(ParkingInfoRestAreaCollection, CreateRestAreaItemTemplate());
        BindableLayout.SetItemTemplate(ParkingInfoEStationsCollection, CreateParkingInfoTemplate());
        BindableLayout.SetItemTemplate(_activeTolls, CreateSoldProductTemplate());
        BindableLayout.SetItemTemplate(_flexTickets, CreatePostPayProductTemplate());
        // Binds both page properties to the properties of the same name on the BindingContext, so
        // the view model drives the sheet and scroll requests through OnPropertyChanged below.
        this.SetBinding(ShowBottomSheetNotificationsProperty, nameof(ShowBottomSheetNotifications));
        this.SetBinding(ScrollItemIndexProperty, nameof(ScrollItemIndex));
    }

    public bool ShowBottomSheetNotifications
    {
        get => (bool)GetValue(ShowBottomSheetNotificationsProperty);
        set
        {
            // Returns early on an equal value, so no SetValue runs and no extra change
            // notification is raised.
            if (ShowBottomSheetNotifications == value)
            {
                return;
            }

            SetValue(ShowBottomSheetNotificationsProperty, value);
            // The caller name equals the bindable property's name, so the override below sees this
            // as a change of ShowBottomSheetNotifications.
            OnPropertyChanged();
        }
    }

    public int ScrollItemIndex
    {
        get => (int)GetValue(ScrollItemIndexProperty);
        set
        {
            // Returns early on an equal value; resetting to -1 while already -1 does nothing.
            if (ScrollItemIndex == value)
            {
                return;
            }

            SetValue(ScrollItemIndexProperty, value);
            OnPropertyChanged();
        }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // On iOS the rows are rebuilt so the last row grows with the bottom safe-area inset; for
        // example, an inset of 34 gives a height of 66 + 34 = 100. The two auto rows fit their
        // content and the star row takes the remaining space. Other platforms keep the rows from
        // XAML.
        if (Device.RuntimePlatform == Device.iOS)
        {
            _dataGrid.RowDefinitions = new RowDefinitionCollection
            {
                new() { Height = new GridLength(0, GridUnitType.Auto) },
                new() { Height = new GridLength(0, GridUnitType.Auto) },
                new() { Height = new GridLength(1, GridUnitType.Star) },
                new() { Height = 66 + SaveAreaInsets.Bottom }
            };
        }
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        // The null check is needed because the sheet only exists once notifications have been
        // shown.
        _routeNotificationsDetailsBottomSheetView?.SetBindingContext(BindingContext);
    }

    /// <summary>
    /// Runs for every property change on the page, including those raised by bindings, and
    /// dispatches the two properties this page reacts to.
    /// </summary>
    protected override async void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);

        // The empty catch swallows any exception from creating the sheet or scrolling, so such
        // failures leave no trace and do not escape this async void method.
        try
        {
            // Only a change to true reacts; setting the flag back to false does not clear
            // BottomSheetContent here.
            if (propertyName == ShowBottomSheetNotificationsProperty.PropertyName && ShowBottomSheetNotifications)
            {
                // Creating the sheet and assigning page content are UI work, so they run on the
                // main thread regardless of which thread raised the change.
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    // ??= creates the sheet on the first show only; later shows reuse it with a
                    // fresh binding context.
                    _routeNotificationsDetailsBottomSheetView ??= new RouteNotificationsDetailsBottomSheetView();
                    _routeNotificationsDetailsBottomSheetView?.SetBindingContext(BindingContext);
                    BottomSheetContent = _routeNotificationsDetailsBottomSheetView;
                });
            }
            else if (propertyName == ScrollItemIndexProperty.PropertyName) await ScrollToTrafficMessageAsync();
        }
        catch { }
    }

    private async Task ScrollToTrafficMessageAsync()
    {
        // The index is read once and checked against the rendered traffic boxes: with 3 children,
        // indexes 0 to 2 scroll, while 3 or the default -1 return without doing anything.
        int index = ScrollItemIndex;
        if (index < 0 || index >= _trafficStackLayout.Children.Count)
        {
            return;
        }

        // The container is opened first, and the 200 ms wait lets it open before ScrollToAsync
        // locates the box.
        _trafficContainer.IsContainerOpen = true;
        await Task.Delay(200);
        // Children are InformationBox instances because CreateTrafficTemplate builds each traffic
        // row as one.
        var view = _trafficStackLayout.Children[index] as InformationBox;
        await _scrollView.ScrollToAsync(view, ScrollToPosition.Center, true);
        // Resetting to -1 means a later request for the same index still counts as a change and
        // triggers another scroll.
        ScrollItemIndex = -1;
    }

    /// <summary>
    /// Row template for ParkingInfoEStationsCollection: a centred stack with a themed background, a
    /// RestAreaPreview bound to the item itself, and a 1-unit Line as separator.
    /// </summary>
    private DataTemplate CreateParkingInfoTemplate()
    {
        return new DataTemplate(() =>
        {
            var container = new StackLayout
            {
                Margin = new Thickness(0d),
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 5d,
                VerticalOptions = LayoutOptions.Center
            };

            object surfaceValue;
            // The lookup runs each time a row is built, trying the page's resources before falling
            // back to the application's.
            if (Resources == null || !Resources.TryGetValue("SurfacesSurface", out surfaceValue))
            {
                surfaceValue = Application.Current.Resources["SurfacesSurface"];
            }

            var themeColorBinding = new ThemeColorBindingExtension { ThemeColor = (ThemeColor)surfaceValue };
            // The theme extension is asked for its binding with no service provider, unlike the
            // rest-area template, which passes a ValueTargetProvider.
            container.SetBinding(VisualElement.BackgroundColorProperty, ((IMarkupExtension<BindingBase>)themeColorBinding).ProvideValue(null));

            var restAreaPreview = new RestAreaPreview();
            restAreaPreview.SetBinding(RestAreaPreview.ParkingInfoProperty, new Binding("."));
            // The command is looked up on the collection's BindingContext (the page view
            // model), because each row's BindingContext is bridator own item and does not expose
            // the command.
            restAreaPreview.SetBinding(RestAreaPreview.RestAreaCommandProperty, new Binding("BindingContext.ShowRestAreaDetailsCommand", source: ParkingInfoEStationsCollection));
            container.Children.Add(restAreaPreview);

            container.Children.Add(new Line { HeightRequest = 1d });

            return container;
        });
    }

    /// <summary>
    /// Defaults to false, so no sheet exists until the view model sets the flag.
    /// </summary>
    public static readonly BindableProperty ShowBottomSheetNotificationsProperty = BindableProperty.Create(nameof(ShowBottomSheetNotifications), typeof(bool), typeof(RouteInformationDetailsPage));

    /// <summary>
    /// Defaults to -1, which ScrollToTrafficMessageAsync treats as no scroll request.
    /// </summary>
    public static readonly BindableProperty ScrollItemIndexProperty = BindableProperty.Create(nameof(ScrollItemIndex), typeof(int), typeof(RouteInformationDetailsPage), -1);

    /// <summary>
    /// Performs the same lazy create, re-bind and show steps as the main-thread block in
    /// OnPropertyChanged, but on the calling thread.
    /// </summary>
    private void ShowNotificationsSheet()
    {
        if (_routeNotificationsDetailsBottomSheetView == null)
        {
            _routeNotificationsDetailsBottomSheetView = new RouteNotificationsDetailsBottomSheetView();
        }

        _routeNotificationsDetailsBottomSheetView?.SetBindingContext(BindingContext);
        BottomSheetContent = _routeNotificationsDetailsBottomSheetView;
    }

	private sealed partial class LoadingErrorTemplate {
		/// <summary>
		/// Builds a warning message card holding the translated loading-error text and a refresh
		/// button.
		/// </summary>
		internal object LoadDataTemplate() {
			var messageCard = new MessageCard();
			messageCard.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(16, 24));
			// Styles are set as dynamic resources, so the card, label and button follow later
			// replacements of those resource keys.
			messageCard.SetDynamicResource(VisualElement.StyleProperty, "MessageCardWarning");

			var stackLayout = new StackLayout();
			stackLayout.SetValue(StackLayout.SpacingProperty, 8d);

			var label = new Label();
			label.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "RoutesLoadingErrorText" }).ProvideValue(null));
			label.SetDynamicResource(VisualElement.StyleProperty, "TELRARABodyLRegular");
			var themeColorBinding = new ThemeColorBindingExtension
			{
				ThemeColor = (ThemeColor)Application.Current.Resources["SurfacesOnSurfacesMediumContrast"]
			};
			label.SetBinding(Label.TextColorProperty, ((IMarkupExtension<BindingBase>)themeColorBinding).ProvideValue(null));
			stackLayout.Children.Add(label);

			var button = new TelraraButton();
			button.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
			button.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
			button.SetValue(TelraraButton.DisableHorizontalPaddingProperty, true);
			button.SetDynamicResource(VisualElement.StyleProperty, "TelraraButtonAAOrangeText");
			button.SetValue(TelraraButton.LeadingIconSourceProperty, "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Loading.svg");
			button.SetBinding(TelraraButton.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "LoadingButtonText" }).ProvideValue(null));
			// TemplateBinding resolves the path against the templated parent, so the refresh
			// command comes from that parent's BindingContext.
			button.SetBinding(TelraraButton.CommandProperty, new TemplateBinding("BindingContext.RefreshCommand"));
			stackLayout.Children.Add(button);

			messageCard.SetValue(MessageCard.CardContentProperty, stackLayout);
			return messageCard;
		}
	}

    /// <summary>
    /// Builds the item template for pay-later products; the factory runs once per rendered
    /// item, so each box gets bridator own control and bindings.
    /// </summary>
    private static DataTemplate CreatePostPayProductTemplate()
    {
        return new DataTemplate(() =>
        {
            var productBox = new InformationBoxProduct();
            // Bottom and centre texts are the same fixed translations for every item; the other
            // texts and the icon come from the PostPayConfigModel item, and "." hands the whole
            // item to ProductModel.
            productBox.SetBinding(InformationBoxProduct.DescriptionBottomTextProperty, Translate("DigitalRouteToll"));
            productBox.SetBinding(InformationBoxProduct.DescriptionCenterTextProperty, Translate("FLEX"));
            productBox.SetBinding(InformationBoxProduct.DescriptionTopTextProperty, nameof(PostPayConfigModel.LicensePlateNumber));
            productBox.SetBinding(InformationBoxProduct.IconSourceProperty, nameof(PostPayConfigModel.IconSource));
            productBox.SetBinding(InformationBoxProduct.ProductModelProperty, ".");
            productBox.SetBinding(InformationBoxProduct.ValidnessTextProperty, nameof(PostPayConfigModel.ValidityText));
            return productBox;
        });
    }

    /// <summary>
    /// Turns a translation key into a binding by calling TranslateExtension's ProvideValue
    /// directly, with no service provider.
    /// </summary>
    private static BindingBase Translate(string key)
    {
        var extension = new TranslateExtension { Text = key };
        return ((IMarkupExtension<BindingBase>)extension).ProvideValue(null);
    }

    private static DataTemplate CreateSoldProductTemplate()
    {
        // The factory runs once per realized list item, so each row gets bridator own box.
        return new DataTemplate(() =>
        {
            var productBox = new InformationBoxProduct();
            // Same box as the pay-later template, but every text here is read from the
            // SoldProductModel item instead of fixed translations.
            productBox.SetBinding(InformationBoxProduct.DescriptionBottomTextProperty, nameof(SoldProductModel.AnnualCardOrSubscription));
            productBox.SetBinding(InformationBoxProduct.DescriptionCenterTextProperty, nameof(SoldProductModel.ProductName));
            productBox.SetBinding(InformationBoxProduct.DescriptionTopTextProperty, nameof(SoldProductModel.LicensePlateNumber));
            productBox.SetBinding(InformationBoxProduct.IconSourceProperty, nameof(SoldProductModel.IconSource));
            productBox.SetBinding(InformationBoxProduct.ProductModelProperty, ".");
            productBox.SetBinding(InformationBoxProduct.ValidnessTextProperty, nameof(SoldProductModel.ValidityText));
            return productBox;
        });
    }

    /// <summary>
    /// Each traffic row is an InformationBox with caption, description and icon bound to the
    /// TrafficModel item.
    /// </summary>
    private static DataTemplate CreateTrafficTemplate()
    {
        return new DataTemplate(() =>
        {
            var trafficBox = new InformationBox();
            trafficBox.SetBinding(InformationBox.CaptionTextProperty, nameof(TrafficModel.EventTxt));
            trafficBox.SetBinding(InformationBox.DescriptionTextProperty, nameof(TrafficModel.MessageTxt));
            trafficBox.SetBinding(InformationBox.IconSourceProperty, nameof(TrafficModel.Icon));
            return trafficBox;
        });
    }

    private DataTemplate CreateRestAreaItemTemplate()
    {
        // The factory runs once per realized item, so every row gets bridator own layout, preview
        // and separator.
        return new DataTemplate(() =>
        {
            var layout = new StackLayout
            {
                Margin = new Thickness(0)
            };

            var backgroundColor = new ThemeColorBindingExtension
            {
                ThemeColor = (ThemeColor)LookupResource("SurfacesSurface")
            };
            // A ValueTargetProvider naming the layout and its BackgroundColorProperty is passed,
            // so the extension can see which object and property the binding is for.
            layout.SetBinding(
                VisualElement.BackgroundColorProperty,
                ((IMarkupExtension<BindingBase>)backgroundColor).ProvideValue(
                    new ValueTargetProvider(layout, VisualElement.BackgroundColorProperty)));

            layout.HorizontalOptions = LayoutOptions.Center;
            layout.Spacing = 5;
            layout.VerticalOptions = LayoutOptions.Center;

            var restAreaPreview = new RestAreaPreview();
            restAreaPreview.SetBinding(RestAreaPreview.ParkingInfoProperty, new Binding("."));
            // Uses the same command lookup as the e-station template, but through
            // ParkingInfoRestAreaCollection's BindingContext.
            restAreaPreview.SetBinding(
                RestAreaPreview.RestAreaCommandProperty,
                new Binding("BindingContext.ShowRestAreaDetailsCommand", source: ParkingInfoRestAreaCollection));
            layout.Children.Add(restAreaPreview);

            var separator = new Line
            {
                HeightRequest = 1
            };
            layout.Children.Add(separator);

            return layout;
        });
    }

    /// <summary>
    /// Checks the page's resources first, then the application's, and returns null if neither holds
    /// the key; Application.Current is null-checked before use.
    /// </summary>
    private object LookupResource(string key)
    {
        if (Resources != null && Resources.TryGetValue(key, out var value))
        {
            return value;
        }

        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
        {
            return value;
        }

        return null;
    }

    /// <summary>
    /// Minimal service provider for ProvideValue: it answers only IProvideValueTarget, with itself,
    /// and returns null for any other service type.
    /// </summary>
    private sealed class ValueTargetProvider : IServiceProvider, IProvideValueTarget
    {
        public ValueTargetProvider(object targetObject, object targetProperty)
        {
            TargetObject = targetObject;
            TargetProperty = targetProperty;
        }

        public object TargetObject { get; }

        public object TargetProperty { get; }

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(IProvideValueTarget) ? this : null;
        }
    }
}
