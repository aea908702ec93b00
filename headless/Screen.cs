// Reads the page tree the way a person reads the phone's screen, and acts on it as a finger does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BRIDATOR.FENREVO.Unterwegs.Headless
{
    /// <summary>
    /// The visible page, its elements with their indices, and the open dialog.
    /// </summary>
    public sealed class Screen
    {
        private readonly List<(string kind, string text, Action<string> act)> _elements = new List<(string, string, Action<string>)>();

        private List<Page> _shownPages = new List<Page>();

        private readonly ConditionalWeakTable<Element, object> _renderedMaps = new ConditionalWeakTable<Element, object>();

        /// <summary>
        /// The alert, action sheet or prompt the app is waiting on, answered by a tap (or typing).
        /// </summary>
        public object Dialog { get; set; }

        /// <summary>
        /// The page a person sees: the top modal page, else the current page of the navigation
        /// stack, down through tabs.
        /// </summary>
        public static Page VisiblePage()
        {
            var main = Application.Current?.MainPage;
            if (main == null)
            {
                return null;
            }
            var page = main.Navigation.ModalStack.LastOrDefault() ?? main;
            while (true)
            {
                switch (page)
                {
                    case NavigationPage navigation when navigation.CurrentPage != null:
                        page = navigation.CurrentPage;
                        continue;
                    case TabbedPage tabbed when tabbed.CurrentPage != null && !ReferenceEquals(tabbed.CurrentPage, page):
                        return tabbed;
                    case MasterDetailPage flyout:
                        page = flyout.Detail;
                        continue;
                }
                return page;
            }
        }

        /// <summary>
        /// Does what a renderer does when pages come on and go off the screen: the pages that left
        /// disappear, the pages that came appear, and each shown page is on the platform.
        /// </summary>
        public void Sync()
        {
            var shown = new List<Page>();
            var main = Application.Current?.MainPage;
            for (Page page = main?.Navigation.ModalStack.LastOrDefault() ?? main; page != null;)
            {
                shown.Add(page);
                page = page is NavigationPage navigation ? navigation.CurrentPage
                    : page is TabbedPage tabbed ? tabbed.CurrentPage
                    : page is MasterDetailPage flyout ? flyout.Detail
                    : null;
            }
            foreach (var page in _shownPages.Where(p => !shown.Contains(p)).Reverse())
            {
                page.SendDisappearing();
            }
            // Each element on the shown pages has its renderer, so layouts size it.
            foreach (var element in shown.SelectMany(Descendants).OfType<VisualElement>())
            {
                element.IsPlatformEnabled = true;
            }
            if (shown.Count > 0 && Device.Info != null)
            {
                // A renderer lays the shown page out on the screen.
                var size = Device.Info.ScaledScreenSize;
                shown[0].Layout(new Rectangle(0, 0, size.Width, size.Height));
            }
            foreach (var page in shown)
            {
                page.IsPlatformEnabled = true;
                if (!_shownPages.Contains(page))
                {
                    page.SendAppearing();
                }
            }
            _shownPages = shown;
            if (shown.Count > 0)
            {
                // The app's map renderer draws the maps on the shown page and those added to it later.
                var top = shown[shown.Count - 1];
                if (!_renderedMaps.TryGetValue(top, out _))
                {
                    _renderedMaps.Add(top, null);
                    top.DescendantAdded += (sender, args) => Render(args.Element as CustomBasemap);
                }
                foreach (var map in Descendants(top).OfType<CustomBasemap>().ToList())
                {
                    Render(map);
                }
            }
        }

        /// <summary>
        /// What the map's renderer does: the map is ready and reports each region it shows.
        /// </summary>
        private void Render(CustomBasemap map)
        {
            if (map == null || _renderedMaps.TryGetValue(map, out _))
            {
                return;
            }
            _renderedMaps.Add(map, null);
            map.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(map.VisibleRegion))
                {
                    map.CurrentlyVisibleRegion = map.VisibleRegion;
                }
            };
            map.CurrentlyVisibleRegion = map.VisibleRegion;
            map.OnMapReady();
        }

        /// <summary>
        /// Prints the screen: the title, then each visible element with its index.
        /// </summary>
        public string Show()
        {
            Sync();
            _elements.Clear();
            var sb = new StringBuilder();
            var page = VisiblePage();
            if (page == null)
            {
                sb.AppendLine("== (no page)");
                return sb.ToString();
            }
            var shown = page is TabbedPage tabs ? tabs.CurrentPage : page;
            sb.AppendLine($"== {shown.Title ?? shown.GetType().Name} [{shown.GetType().Name}]");
            foreach (var item in ToolbarItemsOf(page))
            {
                var toolbarItem = item;
                Add("toolbar", toolbarItem.Text ?? toolbarItem.AutomationId ?? "(icon)", _ => ((IMenuItemController)toolbarItem).Activate());
            }
            Walk(shown, 0);
            // The navigation bar shows the page's title view (its buttons listed after the page's content).
            if (NavigationPage.GetTitleView(shown) is View titleView)
            {
                Walk(titleView, 0);
            }
            if (page is TabbedPage tabbedPage)
            {
                foreach (var child in tabbedPage.Children)
                {
                    var tab = child;
                    Add("tab", (tab.Title ?? tab.GetType().Name) + (ReferenceEquals(tab, tabbedPage.CurrentPage) ? " *" : ""), _ => tabbedPage.CurrentPage = tab);
                }
            }
            switch (Dialog)
            {
                case AlertArguments alert:
                    sb.AppendLine($"-- dialog: {alert.Title} {alert.Message}".TrimEnd());
                    if (alert.Accept != null)
                    {
                        Add("dialog-button", alert.Accept, _ => Answer(() => alert.SetResult(true)));
                    }
                    if (alert.Cancel != null)
                    {
                        Add("dialog-button", alert.Cancel, _ => Answer(() => alert.SetResult(false)));
                    }
                    break;
                case ActionSheetArguments sheet:
                    sb.AppendLine($"-- dialog: {sheet.Title}".TrimEnd());
                    foreach (var button in new[] { sheet.Destruction }.Concat(sheet.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { sheet.Cancel }).Where(b => b != null))
                    {
                        var choice = button;
                        Add("dialog-button", choice, _ => Answer(() => sheet.SetResult(choice)));
                    }
                    break;
                case PromptArguments prompt:
                    // Typing into the prompt's field answers it with the text.
                    sb.AppendLine($"-- dialog: {prompt.Title} {prompt.Message}".TrimEnd());
                    Add("entry", $"{prompt.InitialValue} ({prompt.Placeholder})", text =>
                    {
                        if (text != null)
                        {
                            Answer(() => prompt.SetResult(text));
                        }
                    });
                    Add("dialog-button", prompt.Accept, _ => Answer(() => prompt.SetResult(prompt.InitialValue)));
                    Add("dialog-button", prompt.Cancel, _ => Answer(() => prompt.SetResult(null)));
                    break;
            }
            for (var i = 0; i < _elements.Count; i++)
            {
                sb.AppendLine($"[{i}] {_elements[i].kind}: {_elements[i].text}");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Taps the element with the index, or the first whose text is the given text.
        /// </summary>
        public bool Tap(string which)
        {
            var element = Find(which);
            if (element == null)
            {
                return false;
            }
            element.Value.act(null);
            return true;
        }

        /// <summary>
        /// Types the text into the entry with the index, or picks that choice of the picker.
        /// </summary>
        public bool Type(string which, string text)
        {
            var element = Find(which);
            if (element == null || (element.Value.kind != "entry" && element.Value.kind != "picker"))
            {
                return false;
            }
            element.Value.act(text);
            return true;
        }

        private (string kind, string text, Action<string> act)? Find(string which)
        {
            Show();
            if (int.TryParse(which, out var index) && index >= 0 && index < _elements.Count)
            {
                return _elements[index];
            }
            var found = _elements.FirstOrDefault(e => string.Equals(e.text?.TrimEnd('*', ' '), which, StringComparison.OrdinalIgnoreCase));
            return found.act != null ? found : ((string, string, Action<string>)?)null;
        }

        private void Answer(Action answer)
        {
            Dialog = null;
            answer();
        }

        private void Add(string kind, string text, Action<string> act)
        {
            _elements.Add((kind, text?.Replace("\n", " ").Trim(), act));
        }

        private static IEnumerable<ToolbarItem> ToolbarItemsOf(Page page)
        {
            var items = new List<ToolbarItem>(page.ToolbarItems);
            if (page is TabbedPage tabbed && tabbed.CurrentPage != null)
            {
                items.AddRange(tabbed.CurrentPage.ToolbarItems);
            }
            return items;
        }

        private void Walk(Element element, int depth)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            switch (element)
            {
                case Button button:
                    Add("button", button.Text ?? button.AutomationId ?? "(icon)", _ => ((IButtonController)button).SendClicked());
                    return;
                case Entry entry:
                    Add("entry", $"{entry.Text} ({entry.Placeholder})", text => Typed(entry, text, () => ((IEntryController)entry).SendCompleted()));
                    return;
                case Editor editor:
                    Add("entry", $"{editor.Text} ({editor.Placeholder})", text => Typed(editor, text, null));
                    return;
                case SearchBar searchBar:
                    Add("entry", $"{searchBar.Text} ({searchBar.Placeholder})", text => Typed(searchBar, text, ((ISearchBarController)searchBar).OnSearchButtonPressed));
                    return;
                case Switch toggle:
                    Add("switch", toggle.IsToggled ? "on" : "off", _ => toggle.IsToggled = !toggle.IsToggled);
                    return;
                case Picker picker:
                    var choices = picker.Items.ToList();
                    Add("picker", $"{picker.SelectedItem} ({string.Join(", ", choices)})", text => { if (text != null) picker.SelectedIndex = choices.IndexOf(text); });
                    return;
                case CheckBox checkBox:
                    Add("checkbox", checkBox.IsChecked ? "checked" : "unchecked", _ => checkBox.IsChecked = !checkBox.IsChecked);
                    return;
                case Label label:
                    var text = label.Text ?? label.FormattedText?.ToString();
                    if (label.TextType == TextType.Html && text != null)
                    {
                        // A phone shows an HTML label's text without its markup.
                        text = text.CleanString();
                    }
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        Add(TapTarget(label) != null ? "link" : "label", text, _ => Tapped(label));
                    }
                    return;
                case Xamarin.Forms.Maps.Map map:
                    foreach (var pin in map.Pins.ToList())
                    {
                        // The app's map renderer hands a tapped pin of its own map to the map.
                        Add("pin", pin.Label ?? pin.Address ?? pin.Position.ToString(), _ =>
                        {
                            if (map is CustomBasemap basemap && pin is CustomPin customPin)
                            {
                                basemap.OnPinClicked(customPin);
                            }
                            else
                            {
                                pin.SendMarkerClick();
                            }
                        });
                    }
                    break;
                case SelectableItemsView selectable:
                    WalkItems(selectable.ItemsSource, selectable.ItemTemplate, item => selectable.SelectedItem = item);
                    return;
                case ItemsView itemsView:
                    WalkItems(itemsView.ItemsSource, itemsView.ItemTemplate, null);
                    return;
                case ListView listView:
                    WalkItems(listView.ItemsSource, listView.ItemTemplate, item =>
                    {
                        listView.SelectedItem = item;
                        listView.NotifyRowTapped(listView.ItemsSource.Cast<object>().ToList().IndexOf(item), null);
                    });
                    return;
            }
            if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any() && !HasText(view))
            {
                Add("tappable", view.AutomationId ?? view.GetType().Name, _ => Tapped(view));
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
            {
                Walk(child, depth + 1);
            }
        }

        /// <summary>
        /// The rows of a list the platform would draw: each row's texts, and the row itself as an
        /// item a tap selects.
        /// </summary>
        private void WalkItems(IEnumerable items, DataTemplate template, Action<object> select)
        {
            if (items == null)
            {
                return;
            }
            foreach (var item in items.Cast<object>().ToList())
            {
                var content = (template is DataTemplateSelector selector ? selector.SelectTemplate(item, null) : template)?.CreateContent();
                var view = content is ViewCell cell ? cell.View : content as View;
                var row = item;
                if (select != null || view == null)
                {
                    Add("item", view != null ? string.Join(" ", Texts(view, item)) : item?.ToString(), _ => select?.Invoke(row));
                }
                if (view != null)
                {
                    view.BindingContext = item;
                    Walk(view, 0);
                }
            }
        }

        private static IEnumerable<string> Texts(View view, object item)
        {
            view.BindingContext = item;
            return Descendants(view).OfType<Label>().Select(l => l.Text).Where(t => !string.IsNullOrWhiteSpace(t));
        }

        private static IEnumerable<Element> Descendants(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                yield return child;
                foreach (var grandChild in Descendants(child))
                {
                    yield return grandChild;
                }
            }
        }

        /// <summary>
        /// A tap on a text field (no text given) focuses it, or taps what holds it; typing sets its text
        /// and confirms it.
        /// </summary>
        private static void Typed(InputView input, string text, Action confirm)
        {
            if (text == null)
            {
                if (TapTarget(input) != null)
                {
                    Tapped(input);
                }
                else
                {
                    // What a renderer does when the field takes the focus.
                    var focused = (BindablePropertyKey)typeof(VisualElement).GetField("IsFocusedPropertyKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
                    ((IVisualElementController)input).SetValueFromRenderer(focused, true);
                }
                return;
            }
            input.Text = text;
            confirm?.Invoke();
        }

        private static bool HasText(Element element)
        {
            return ((IElementController)element).LogicalChildren.Any(c => c is Label || c is Button || HasText(c));
        }

        private static TapGestureRecognizer TapTarget(View view)
        {
            for (Element e = view; e != null; e = e.Parent)
            {
                if (e is View v)
                {
                    var tap = v.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                    if (tap != null)
                    {
                        return tap;
                    }
                }
            }
            return null;
        }

        private static void Tapped(View view)
        {
            for (Element e = view; e != null; e = e.Parent)
            {
                if (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                {
                    tap.SendTapped(v);
                    return;
                }
            }
        }
    }
}
