using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.SettingsModule.ViewModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.SettingsModule.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class HomepageSettingsPage : BaseSettingsContentPage
{
    public HomepageSettingsPage()
    {
    }

    /// <summary>
    /// Saving here means leaving through the hardware or system back button persists the block
    /// order. The cast gives null if the BindingContext is another type, and the call then throws.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        (BindingContext as HomepageSettingsViewModel).SaveHomeBlocksCommand.Execute(null);
        return base.OnBackButtonPressed();
    }

    private object LoadDisabledHomeItemTemplate()
    {
        var container = new StackLayout
        {
            Orientation = StackOrientation.Vertical
        };
        AutomationProperties.SetIsInAccessibleTree(container, false);

        var row = new StackLayout
        {
            Margin = new Thickness(0, 10, 0, 6),
            Orientation = StackOrientation.Horizontal
        };
        // Only the row is exposed to screen readers, so a hidden block is announced once under bridator
        // title instead of once per child view.
        AutomationProperties.SetIsInAccessibleTree(row, true);

        var label = new Label
        {
            StyleId = "_homeItemLabelDisabled",
            Padding = new Thickness(5, 0),
            FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("400"),
            FontSize = 14d,
            HorizontalOptions = LayoutOptions.StartAndExpand,
            VerticalOptions = LayoutOptions.Center,
            VerticalTextAlignment = TextAlignment.Center
        };
        AutomationProperties.SetIsInAccessibleTree(label, false);
        label.SetDynamicResource(VisualElement.StyleProperty, "Label6_2");
        label.SetBinding(Label.TextProperty, new Binding("Title"));

        // The row's accessible name follows the label's bound text, so it changes whenever Title
        // changes.
        row.SetBinding(AutomationProperties.NameProperty, new Binding("Text", source: label));

        var showImage = new CustomImage
        {
            Margin = new Thickness(15, 0, 0, 0),
            HeightRequest = 20d,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center
        };
        showImage.SetBinding(AutomationProperties.HelpTextProperty, new TranslateExtension { Text = "AccessibilityButton" }.ProvideValue(null));
        AutomationProperties.SetIsInAccessibleTree(showImage, true);
        showImage.SetBinding(AutomationProperties.NameProperty, new Binding("AccessibilityTextShow"));
        showImage.SetValue(CustomImage.IconSourceProperty, "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Plus-full.svg");

        var tapGesture = new TapGestureRecognizer();
        // The binding's source is CollectionHidden, not the item, because each item's own
        // BindingContext is the block. ShowHomeBlock is looked up on the collection's
        // BindingContext.
        tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ShowHomeBlock", source: CollectionHidden));
        // The "." binding passes the tapped block itself as the command parameter.
        tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
        showImage.GestureRecognizers.Add(tapGesture);

        // The plus icon is added before the label, so it appears on the left.
        row.Children.Add(showImage);
        row.Children.Add(label);
        container.Children.Add(row);

        var separator = new Line
        {
            Margin = new Thickness(0),
            HeightRequest = 1d
        };
        AutomationProperties.SetIsInAccessibleTree(separator, false);
        container.Children.Add(separator);

        return container;
    }
}
