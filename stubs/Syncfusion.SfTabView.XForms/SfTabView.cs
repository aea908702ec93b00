// Stands in for Syncfusion.XForms.TabView.SfTabView, SfTabItem and TabItemCollection.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    /// <summary>
    /// Tab control: a row of header buttons (one per item, showing its title) above the items'
    /// contents, of which only the one at <see cref="SelectedIndex"/> is visible.
    /// </summary>
    public class SfTabView : ContentView
    {
        /// <summary>Bindable <see cref="SelectedIndex"/>, two-way by default.</summary>
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfTabView), 0, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((SfTabView)bindable).ShowSelected());

        private readonly StackLayout _headers = new StackLayout { Orientation = StackOrientation.Horizontal };
        private readonly Grid _contents = new Grid();

        /// <summary>
        /// Creates an empty tab view.
        /// </summary>
        public SfTabView()
        {
            Items.CollectionChanged += (sender, e) =>
            {
                // XAML appends the tabs one by one; any other change lays all tabs out again.
                if (e.Action != NotifyCollectionChangedAction.Add)
                {
                    _headers.Children.Clear();
                    _contents.Children.Clear();
                }
                foreach (SfTabItem item in e.Action == NotifyCollectionChangedAction.Add ? e.NewItems : Items)
                    AddTab(item);
                ShowSelected();
            };
            Content = new StackLayout { Children = { _headers, _contents } };
        }

        /// <summary>The tabs, in header order.</summary>
        public TabItemCollection Items { get; } = new TabItemCollection();

        /// <summary>Index of the shown tab.</summary>
        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        private void AddTab(SfTabItem item)
        {
            var header = new Button { Command = new Command(() => SelectedIndex = Items.IndexOf(item)) };
            header.SetBinding(Button.TextProperty, new Binding(nameof(SfTabItem.Title), source: item));
            _headers.Children.Add(header);
            _contents.Children.Add(item);
        }

        private void ShowSelected()
        {
            for (var i = 0; i < Items.Count; i++)
                Items[i].IsVisible = i == SelectedIndex;
        }
    }

    /// <summary>
    /// One tab: its header <see cref="Title"/> and its content.
    /// </summary>
    public class SfTabItem : ContentView
    {
        /// <summary>Bindable <see cref="Title"/>.</summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(SfTabItem));

        /// <summary>Text of the tab's header.</summary>
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
    }

    /// <summary>
    /// The tabs of an <see cref="SfTabView"/>.
    /// </summary>
    public class TabItemCollection : ObservableCollection<SfTabItem>
    {
    }
}
