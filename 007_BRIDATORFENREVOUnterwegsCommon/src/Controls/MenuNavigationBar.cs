using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Bar with one entry per <see cref="MenuNavigationModel"/>; a tap runs the page's
    /// <c>FilterCommand</c> with the entry.
    /// </summary>
    public class MenuNavigationBar : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(MenuNavigationBar));

        /// <summary>
        /// The items source.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// Builds one entry per item.
        /// </summary>
        public MenuNavigationBar()
        {
            var items = new StackLayout { Orientation = StackOrientation.Horizontal };
            items.SetBinding(BindableLayout.ItemsSourceProperty, new Binding(nameof(ItemsSource), source: this));
            BindableLayout.SetItemTemplate(items, new DataTemplate(() =>
            {
                var icon = new CustomImage { WidthRequest = 24, HeightRequest = 24 };
                icon.SetBinding(CustomImage.IconSourceProperty, new Binding(nameof(MenuNavigationModel.IconSource)));
                var label = new Label();
                label.SetBinding(Label.TextProperty, new Binding(nameof(MenuNavigationModel.Name)));
                var entry = new StackLayout { Children = { icon, label } };
                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.FilterCommand", source: this));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                entry.GestureRecognizers.Add(tap);
                return entry;
            }));
            Content = new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = items };
        }
    }
}
