using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Themes;
using BRIDATOR.FENREVO.Unterwegs.Common.Themes.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.Models;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views
{
    public partial class RouteInformationDetailsPage : BaseContentPage
    {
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

                // LookupResource returns null for an unknown key, and the cast to ThemeColor then
                // passes null on rather than throwing.
                var backgroundColor = new ThemeColorBindingExtension
                {
                    ThemeColor = (ThemeColor)LookupResource("SurfacesSurface")
                };
                // The theme extension is normally consumed by the XAML parser, so it is invoked by
                // hand with a provider that reports this layout and property as the target; the
                // binding it returns is attached to the same property.
                layout.SetBinding(
                    VisualElement.BackgroundColorProperty,
                    ((IMarkupExtension<BindingBase>)backgroundColor).ProvideValue(
                        new ValueTargetProvider(layout, VisualElement.BackgroundColorProperty)));

                layout.HorizontalOptions = LayoutOptions.Center;
                layout.Spacing = 5;
                layout.VerticalOptions = LayoutOptions.Center;

                var restAreaPreview = new RestAreaPreview();
                restAreaPreview.SetBinding(RestAreaPreview.ParkingInfoProperty, new Binding("."));
                // The item's own BindingContext is a single parking entry, so the command is read
                // from the list view's BindingContext, the page's view model, through an explicit
                // source.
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

        private object LookupResource(string key)
        {
            // Page resources are checked before application resources, so a page-level key
            // overrides an application-wide one of the same name.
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
                // Only IProvideValueTarget is served; any other service request gets null.
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}
