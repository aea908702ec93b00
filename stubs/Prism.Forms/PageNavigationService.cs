// Stands in for Prism.Forms' page navigation service: builds pages from registered names and moves them
// through Xamarin.Forms' own page tree (Application.MainPage, NavigationPage, modal stack, TabbedPage).
namespace Prism.Navigation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Prism.Ioc;
    using Xamarin.Forms;

    /// <summary>
    /// The navigation service. One bound to a page navigates from that page; one without a page
    /// navigates from the page currently on screen.
    /// </summary>
    internal sealed class PageNavigationService : INavigationService
    {
        private static readonly HashSet<NavigationPage> _servicePops = new HashSet<NavigationPage>();

        private readonly IContainerProvider _container;

        /// <summary>
        /// Initializes a new instance of the <see cref="PageNavigationService"/> class.
        /// </summary>
        /// <param name="container">The container views and view models are resolved from.</param>
        public PageNavigationService(IContainerProvider container)
        {
            _container = container;
        }

        /// <summary>
        /// Gets or sets the page navigation starts from; null for the page on screen.
        /// </summary>
        internal Page Page { get; set; }

        /// <inheritdoc/>
        public Task<INavigationResult> NavigateAsync(string name) => NavigateAsync(name, null);

        /// <inheritdoc/>
        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters) => RunAsync(() => DoNavigateAsync(name, parameters));

        /// <inheritdoc/>
        public Task<INavigationResult> GoBackAsync() => GoBackAsync(null);

        /// <inheritdoc/>
        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters) => RunAsync(() => DoGoBackAsync(parameters));

        /// <inheritdoc/>
        public Task<INavigationResult> NavigateAsync(Uri uri) => NavigateAsync(uri, null);

        /// <inheritdoc/>
        public Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters)
            => NavigateAsync(uri.IsAbsoluteUri ? uri.PathAndQuery : uri.OriginalString, parameters);

        /// <summary>
        /// Goes back to the first page of the navigation stack.
        /// </summary>
        public Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters) => RunAsync(() => DoGoBackToRootAsync(parameters));

        /// <summary>
        /// Selects the tab of the page registered as <paramref name="name"/>.
        /// </summary>
        public Task<INavigationResult> SelectTabAsync(string name, INavigationParameters parameters) => RunAsync(() => DoSelectTabAsync(name, parameters));

        /// <summary>
        /// Gets the service itself, or for another implementation one working from the page on screen.
        /// </summary>
        internal static PageNavigationService For(INavigationService navigationService)
            => navigationService as PageNavigationService ?? new PageNavigationService(ContainerLocator.Container);

        private static async Task<INavigationResult> RunAsync(Func<Task> navigation)
        {
            try
            {
                await navigation();
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return new NavigationResult { Success = false, Exception = ex };
            }
        }

        private async Task DoNavigateAsync(string path, INavigationParameters parameters)
        {
            var app = Application.Current;
            bool absolute = path.StartsWith("/", StringComparison.Ordinal);
            var segments = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (segments.Length == 0)
            {
                throw new ArgumentException("The navigation path names no page.", nameof(path));
            }

            // "../" goes back one page, "../../" two, handing the parameters to the page reached.
            if (segments.All(segment => segment == ".."))
            {
                await DoGoBackAsync(parameters, segments.Length);
                return;
            }

            Page source = absolute || app.MainPage == null ? null : Page ?? Leaf(VisibleRoot(app));
            var oldPages = new List<Page>();
            if (absolute && app.MainPage != null)
            {
                oldPages.Add(app.MainPage);
                oldPages.AddRange(app.MainPage.Navigation.ModalStack);
            }

            var created = new List<(Page Page, NavigationParameters Parameters)>();
            Page previous = source;
            foreach (string segment in segments)
            {
                int queryStart = segment.IndexOf('?');
                string name = queryStart < 0 ? segment : segment.Substring(0, queryStart);
                var segmentParameters = NavigationParameters.Create(parameters, queryStart < 0 ? null : segment.Substring(queryStart + 1), NavigationMode.New);

                var page = await CreatePageAsync(name, segmentParameters);
                if (previous == null)
                {
                    while (app.MainPage != null && app.MainPage.Navigation.ModalStack.Count > 0)
                    {
                        await app.MainPage.Navigation.PopModalAsync(false);
                    }

                    app.MainPage = page;
                }
                else if (previous is NavigationPage previousNavigation)
                {
                    await previousNavigation.PushAsync(page);
                }
                else if (!(page is NavigationPage) && FindNavigationPage(previous) is NavigationPage navigation)
                {
                    await navigation.PushAsync(page);
                }
                else
                {
                    await app.MainPage.Navigation.PushModalAsync(page);
                }

                created.Add((page, segmentParameters));
                previous = page;
            }

            if (source != null)
            {
                NavigatedFrom(source, created[0].Parameters);
            }

            foreach (var old in oldPages)
            {
                Destroy(old);
            }

            foreach (var (page, pageParameters) in created)
            {
                ViewFactory.Invoke<INavigationAware>(page, a => a.OnNavigatedTo(pageParameters));
                if (page is TabbedPage tabbed)
                {
                    NavigatedTo(tabbed.CurrentPage, pageParameters);
                }
            }
        }

        private async Task DoGoBackAsync(INavigationParameters parameters, int count = 1)
        {
            var app = Application.Current;
            var backParameters = NavigationParameters.Create(parameters, null, NavigationMode.Back);
            var page = Page ?? Leaf(VisibleRoot(app));
            var removed = new List<Page>();
            Page returnedTo = null;
            for (int i = 0; i < count; i++, page = Leaf(VisibleRoot(app)))
            {
                var navigation = FindNavigationPage(page);
                if (navigation != null && navigation.Navigation.NavigationStack.Count > 1)
                {
                    removed.Add(navigation.CurrentPage);
                    await ServicePopAsync(navigation, n => n.PopAsync());
                    returnedTo = navigation.CurrentPage;
                }
                else if (app.MainPage.Navigation.ModalStack.Count > 0)
                {
                    removed.Add(await app.MainPage.Navigation.PopModalAsync());
                    returnedTo = VisibleRoot(app);
                }
                else
                {
                    throw new InvalidOperationException("There is no page to go back to.");
                }
            }

            NavigatedFrom(removed[0], backParameters);
            removed.ForEach(Destroy);
            NavigatedTo(returnedTo, backParameters);
        }

        private async Task DoGoBackToRootAsync(INavigationParameters parameters)
        {
            var rootParameters = NavigationParameters.Create(parameters, null, NavigationMode.Back);
            var page = Page ?? Leaf(VisibleRoot(Application.Current));
            var navigation = FindNavigationPage(page) ?? throw new InvalidOperationException("The page is not inside a NavigationPage.");
            var stack = navigation.Navigation.NavigationStack.ToList();
            if (stack.Count < 2)
            {
                return;
            }

            await ServicePopAsync(navigation, n => n.PopToRootAsync());
            NavigatedFrom(stack[stack.Count - 1], rootParameters);
            for (int i = stack.Count - 1; i > 0; i--)
            {
                Destroy(stack[i]);
            }

            NavigatedTo(stack[0], rootParameters);
        }

        private Task DoSelectTabAsync(string name, INavigationParameters parameters)
        {
            if (!ViewFactory.Pages.TryGetValue(name, out var entry))
            {
                throw new KeyNotFoundException($"No page is registered for navigation under the name '{name}'.");
            }

            Element element = Page ?? Leaf(VisibleRoot(Application.Current));
            while (element != null && !(element is TabbedPage))
            {
                element = element.Parent;
            }

            var tabbed = element as TabbedPage ?? throw new InvalidOperationException("The page is not inside a TabbedPage.");
            var tab = tabbed.Children.FirstOrDefault(c => c.GetType() == entry.ViewType || (c is NavigationPage n && n.RootPage?.GetType() == entry.ViewType))
                ?? throw new KeyNotFoundException($"The tabbed page has no tab '{name}'.");
            var tabParameters = NavigationParameters.Create(parameters, null, NavigationMode.New);
            if (tab != tabbed.CurrentPage)
            {
                NavigatedFrom(tabbed.CurrentPage, tabParameters);
                tabbed.CurrentPage = tab;
                NavigatedTo(tab, tabParameters);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Creates the page registered under <paramref name="name"/> with its view model, adds the tabs a
        /// tabbed page is asked for, and runs the initialize hooks.
        /// </summary>
        private async Task<Page> CreatePageAsync(string name, NavigationParameters parameters)
        {
            var page = CreatePage(name);
            if (page is TabbedPage tabbed)
            {
                foreach (string tab in parameters.GetValues<string>(KnownNavigationParameters.CreateTab))
                {
                    tabbed.Children.Add(CreatePage(tab));
                }

            }

            await InitializeAsync(page, parameters);
            if (page is TabbedPage withTabs)
            {
                foreach (var child in withTabs.Children)
                {
                    await InitializeAsync(child, parameters);
                }

                var current = withTabs.CurrentPage;
                SetActive(current, true);
                withTabs.CurrentPageChanged += (s, e) =>
                {
                    SetActive(current, false);
                    current = withTabs.CurrentPage;
                    SetActive(current, true);
                };
            }

            return page;
        }

        private Page CreatePage(string name)
        {
            if (!ViewFactory.Pages.TryGetValue(name, out var entry))
            {
                throw new KeyNotFoundException($"No page is registered for navigation under the name '{name}'.");
            }

            var page = (Page)ViewFactory.Create(entry, _container, null);
            if (page is NavigationPage navigation)
            {
                navigation.Popped += OnSystemPopped;
            }

            return page;
        }

        /// <summary>
        /// A pop this service did not make (the back button): the hooks run as for <see cref="GoBackAsync()"/>.
        /// </summary>
        private static void OnSystemPopped(object sender, NavigationEventArgs e)
        {
            var navigation = (NavigationPage)sender;
            lock (_servicePops)
            {
                if (_servicePops.Contains(navigation))
                {
                    return;
                }
            }

            var backParameters = NavigationParameters.Create(null, null, NavigationMode.Back);
            NavigatedFrom(e.Page, backParameters);
            Destroy(e.Page);
            NavigatedTo(navigation.CurrentPage, backParameters);
        }

        /// <summary>
        /// Runs a pop of this service, so <see cref="OnSystemPopped"/> leaves it alone.
        /// </summary>
        private static async Task ServicePopAsync(NavigationPage navigation, Func<NavigationPage, Task> pop)
        {
            lock (_servicePops)
            {
                _servicePops.Add(navigation);
            }

            try
            {
                await pop(navigation);
            }
            finally
            {
                lock (_servicePops)
                {
                    _servicePops.Remove(navigation);
                }
            }
        }

        private static async Task InitializeAsync(Page page, INavigationParameters parameters)
        {
            ViewFactory.Invoke<IInitialize>(page, a => a.Initialize(parameters));
            var tasks = new List<Task>();
            ViewFactory.Invoke<IInitializeAsync>(page, a => tasks.Add(a.InitializeAsync(parameters)));
            foreach (var task in tasks)
            {
                await task;
            }
        }

        private static void SetActive(Page page, bool active)
        {
            if (page != null)
            {
                ViewFactory.Invoke<IActiveAware>(Leaf(page), a => a.IsActive = active);
            }
        }

        /// <summary>
        /// Calls OnNavigatedTo on the page and down its shown children (navigation and tab pages).
        /// </summary>
        private static void NavigatedTo(Page page, INavigationParameters parameters)
        {
            for (var current = page; current != null; current = Child(current))
            {
                ViewFactory.Invoke<INavigationAware>(current, a => a.OnNavigatedTo(parameters));
            }
        }

        /// <summary>
        /// Calls OnNavigatedFrom on the page and down its shown children (navigation and tab pages).
        /// </summary>
        private static void NavigatedFrom(Page page, INavigationParameters parameters)
        {
            for (var current = page; current != null; current = Child(current))
            {
                ViewFactory.Invoke<INavigationAware>(current, a => a.OnNavigatedFrom(parameters));
            }
        }

        /// <summary>
        /// Calls Destroy on the page, every page of its stack or tabs, and their view models.
        /// </summary>
        private static void Destroy(Page page)
        {
            if (page is NavigationPage navigation)
            {
                foreach (var child in navigation.Navigation.NavigationStack.Reverse().ToList())
                {
                    Destroy(child);
                }
            }
            else if (page is TabbedPage tabbed)
            {
                foreach (var child in tabbed.Children.ToList())
                {
                    Destroy(child);
                }
            }

            ViewFactory.Invoke<IDestructible>(page, a => a.Destroy());
        }

        private static Page Child(Page page) => page switch
        {
            NavigationPage navigation => navigation.CurrentPage,
            TabbedPage tabbed => tabbed.CurrentPage,
            _ => null,
        };

        /// <summary>
        /// Gets the page on top: the top modal page, else the main page.
        /// </summary>
        private static Page VisibleRoot(Application app)
        {
            var modals = app.MainPage?.Navigation.ModalStack;
            return modals != null && modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage;
        }

        /// <summary>
        /// Gets the innermost shown page under <paramref name="page"/>.
        /// </summary>
        private static Page Leaf(Page page)
        {
            while (Child(page) is Page child)
            {
                page = child;
            }

            return page;
        }

        private static NavigationPage FindNavigationPage(Element element)
        {
            for (var parent = element?.Parent; parent != null; parent = parent.Parent)
            {
                if (parent is NavigationPage navigation)
                {
                    return navigation;
                }
            }

            return null;
        }
    }
}
