// Stands in for Syncfusion.ListView.XForms.SfListView and its SelectionMode/AutoFitMode values.
using System;
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    /// <summary>
    /// List control: creates one view per item of <see cref="ItemsSource"/> from
    /// <see cref="ItemTemplate"/> (a selector too) and lays them out in a grid of
    /// <see cref="LayoutManager"/>'s columns; changes of the collection build the views anew.
    /// Tapping an item's view selects it.
    /// </summary>
    public class SfListView : ContentView
    {
        /// <summary>Bindable <see cref="ItemsSource"/>.</summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var listView = (SfListView)bindable;
                    if (oldValue is INotifyCollectionChanged oldCollection)
                        oldCollection.CollectionChanged -= listView.OnCollectionChanged;
                    if (newValue is INotifyCollectionChanged newCollection)
                        newCollection.CollectionChanged += listView.OnCollectionChanged;
                    listView.BuildItems();
                });

        /// <summary>Bindable <see cref="ItemTemplate"/>.</summary>
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfListView)bindable).BuildItems());

        /// <summary>Bindable <see cref="LayoutManager"/>.</summary>
        public static readonly BindableProperty LayoutManagerProperty =
            BindableProperty.Create(nameof(LayoutManager), typeof(LayoutBase), typeof(SfListView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfListView)bindable).BuildItems());

        /// <summary>Bindable <see cref="SelectedItem"/>, two-way by default.</summary>
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfListView), null, BindingMode.TwoWay);

        /// <summary>Bindable <see cref="SelectionMode"/>.</summary>
        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single);

        /// <summary>Bindable <see cref="AutoFitMode"/>.</summary>
        public static readonly BindableProperty AutoFitModeProperty =
            BindableProperty.Create(nameof(AutoFitMode), typeof(AutoFitMode), typeof(SfListView), AutoFitMode.None);

        /// <summary>Bindable <see cref="IsScrollBarVisible"/>.</summary>
        public static readonly BindableProperty IsScrollBarVisibleProperty =
            BindableProperty.Create(nameof(IsScrollBarVisible), typeof(bool), typeof(SfListView), true);

        /// <summary>Bindable <see cref="IsScrollingEnabled"/>.</summary>
        public static readonly BindableProperty IsScrollingEnabledProperty =
            BindableProperty.Create(nameof(IsScrollingEnabled), typeof(bool), typeof(SfListView), true);

        private readonly Grid _items = new Grid { RowSpacing = 0, ColumnSpacing = 0 };

        /// <summary>
        /// Creates an empty list.
        /// </summary>
        public SfListView()
        {
            Content = _items;
        }

        /// <summary>
        /// Raised when an item's view is tapped, after the item became <see cref="SelectedItem"/>.
        /// </summary>
        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        /// <summary>The items shown.</summary>
        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>Template (or template selector) each item's view is created from.</summary>
        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>Arrangement of the items: one column (<see cref="LinearLayout"/>, the default) or a <see cref="GridLayout"/>.</summary>
        public LayoutBase LayoutManager
        {
            get => (LayoutBase)GetValue(LayoutManagerProperty);
            set => SetValue(LayoutManagerProperty, value);
        }

        /// <summary>The item last tapped.</summary>
        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>How many items can be selected.</summary>
        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        /// <summary>How item heights follow their content.</summary>
        public AutoFitMode AutoFitMode
        {
            get => (AutoFitMode)GetValue(AutoFitModeProperty);
            set => SetValue(AutoFitModeProperty, value);
        }

        /// <summary>Whether the scroll bar shows.</summary>
        public bool IsScrollBarVisible
        {
            get => (bool)GetValue(IsScrollBarVisibleProperty);
            set => SetValue(IsScrollBarVisibleProperty, value);
        }

        /// <summary>Whether the list scrolls.</summary>
        public bool IsScrollingEnabled
        {
            get => (bool)GetValue(IsScrollingEnabledProperty);
            set => SetValue(IsScrollingEnabledProperty, value);
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => BuildItems();

        private void BuildItems()
        {
            _items.Children.Clear();
            _items.RowDefinitions.Clear();
            _items.ColumnDefinitions.Clear();
            var columns = Math.Max(1, (LayoutManager as GridLayout)?.SpanCount ?? 1);
            for (var column = 0; column < columns; column++)
                _items.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            if (ItemsSource == null)
                return;

            var index = 0;
            foreach (var item in ItemsSource)
            {
                var view = CreateItemView(item);
                if (index % columns == 0)
                    _items.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                _items.Children.Add(view, index % columns, index / columns);
                index++;
            }
        }

        private View CreateItemView(object item)
        {
            var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
            var content = template?.CreateContent();
            var view = content is ViewCell cell ? cell.View : content as View ?? new Label { Text = item?.ToString() };
            view.BindingContext = item;
            view.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => OnItemTapped(item)) });
            return view;
        }

        private void OnItemTapped(object item)
        {
            SelectedItem = item;
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(item));
        }
    }

    /// <summary>
    /// Data of <see cref="SfListView.ItemTapped"/>.
    /// </summary>
    public class ItemTappedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the data for a tap on <paramref name="itemData"/>.
        /// </summary>
        public ItemTappedEventArgs(object itemData)
        {
            ItemData = itemData;
        }

        /// <summary>The tapped item.</summary>
        public object ItemData { get; }
    }

    /// <summary>
    /// How many items can be selected.
    /// </summary>
    public enum SelectionMode
    {
        /// <summary>None.</summary>
        None,
        /// <summary>One at a time.</summary>
        Single,
        /// <summary>Any number.</summary>
        Multiple
    }

    /// <summary>
    /// How item heights follow their content.
    /// </summary>
    public enum AutoFitMode
    {
        /// <summary>A fixed row height.</summary>
        None,
        /// <summary>Each item's height measured once.</summary>
        Height,
        /// <summary>Each item's height measured again when its content changes.</summary>
        DynamicHeight
    }
}
