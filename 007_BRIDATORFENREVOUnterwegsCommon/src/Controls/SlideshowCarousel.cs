using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Shows one view per item of <see cref="ItemsSource"/> from <see cref="ItemTemplate"/>.
    /// </summary>
    public class SlideshowCarousel : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SlideshowCarousel));

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SlideshowCarousel));

        public static readonly BindableProperty ItemsOverallProperty = BindableProperty.Create(nameof(ItemsOverall), typeof(int), typeof(SlideshowCarousel));

        public static readonly BindableProperty ItemsPerPageProperty = BindableProperty.Create(nameof(ItemsPerPage), typeof(int), typeof(SlideshowCarousel), 1);

        public static readonly BindableProperty ShowIndicatorAsTextProperty = BindableProperty.Create(nameof(ShowIndicatorAsText), typeof(bool), typeof(SlideshowCarousel));

        /// <summary>
        /// The items source.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// The item template.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>
        /// The items overall.
        /// </summary>
        public int ItemsOverall
        {
            get => (int)GetValue(ItemsOverallProperty);
            set => SetValue(ItemsOverallProperty, value);
        }

        /// <summary>
        /// The items per page.
        /// </summary>
        public int ItemsPerPage
        {
            get => (int)GetValue(ItemsPerPageProperty);
            set => SetValue(ItemsPerPageProperty, value);
        }

        /// <summary>
        /// The show indicator as text.
        /// </summary>
        public bool ShowIndicatorAsText
        {
            get => (bool)GetValue(ShowIndicatorAsTextProperty);
            set => SetValue(ShowIndicatorAsTextProperty, value);
        }

        /// <summary>
        /// Builds the layout that holds the items.
        /// </summary>
        public SlideshowCarousel()
        {
            var items = new StackLayout { Orientation = StackOrientation.Horizontal };
            items.SetBinding(BindableLayout.ItemsSourceProperty, new Binding(nameof(ItemsSource), source: this));
            PropertyChanged += (sender, e) =>
            {
                // BindableLayout takes a template selector only through its own property.
                if (e.PropertyName == nameof(ItemTemplate))
                {
                    if (ItemTemplate is DataTemplateSelector selector)
                    {
                        BindableLayout.SetItemTemplateSelector(items, selector);
                    }
                    else
                    {
                        BindableLayout.SetItemTemplate(items, ItemTemplate);
                    }
                }
            };
            Content = new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = items };
        }
    }
}
