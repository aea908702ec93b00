// Stands in for Prism.Forms' navigation contracts (namespaces Prism.Navigation, Prism.AppModel): only what the project calls.
namespace Prism.Navigation
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Prism.Common;

    /// <summary>
    /// How a page was reached.
    /// </summary>
    public enum NavigationMode
    {
        /// <summary>Going back to the page.</summary>
        Back,

        /// <summary>The page was newly created.</summary>
        New,
    }

    /// <summary>
    /// Parameters handed to the pages of a navigation.
    /// </summary>
    public interface INavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        /// <summary>Gets the number of entries.</summary>
        int Count { get; }

        /// <summary>
        /// Adds an entry.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        void Add(string key, object value);

        /// <summary>
        /// Tells whether an entry has the key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>True when present.</returns>
        bool ContainsKey(string key);

        /// <summary>
        /// Gets the first value of the key, or default when the key is missing.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="key">The key.</param>
        /// <returns>The value or default.</returns>
        T GetValue<T>(string key);

        /// <summary>
        /// Gets every value of the key.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="key">The key.</param>
        /// <returns>The values in order.</returns>
        IEnumerable<T> GetValues<T>(string key);

        /// <summary>
        /// Gets the first value of the key.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="key">The key.</param>
        /// <param name="value">The value, or default when missing.</param>
        /// <returns>True when the key is present.</returns>
        bool TryGetValue<T>(string key, out T value);
    }

    /// <summary>
    /// The navigation parameter list.
    /// </summary>
    public class NavigationParameters : ParametersBase, INavigationParameters
    {
        /// <summary>
        /// Gets how the receiving page was reached.
        /// </summary>
        internal NavigationMode Mode { get; private set; } = NavigationMode.New;

        /// <summary>
        /// Copies <paramref name="source"/>, adds the pairs of a query (<c>a=1&amp;b=2</c>) and sets the mode.
        /// </summary>
        internal static NavigationParameters Create(INavigationParameters source, string query, NavigationMode mode)
        {
            var result = new NavigationParameters { Mode = mode };
            if (source != null)
            {
                foreach (var entry in source)
                {
                    result.Add(entry.Key, entry.Value);
                }
            }

            foreach (var pair in (query ?? string.Empty).Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int separator = pair.IndexOf('=');
                string key = separator < 0 ? pair : pair.Substring(0, separator);
                string value = separator < 0 ? string.Empty : pair.Substring(separator + 1);
                result.Add(Uri.UnescapeDataString(key), Uri.UnescapeDataString(value));
            }

            return result;
        }
    }

    /// <summary>
    /// Reads navigation details from parameters.
    /// </summary>
    public static class INavigationParametersExtensions
    {
        /// <summary>
        /// Gets how the receiving page was reached (New unless it was gone back to).
        /// </summary>
        /// <param name="parameters">The parameters the page received.</param>
        /// <returns>The navigation mode.</returns>
        public static NavigationMode GetNavigationMode(this INavigationParameters parameters)
            => (parameters as NavigationParameters)?.Mode ?? NavigationMode.New;
    }

    /// <summary>
    /// Parameter names the navigation service itself reads.
    /// </summary>
    public static class KnownNavigationParameters
    {
        /// <summary>
        /// On a tabbed page segment, each value names a registered page to add as a tab.
        /// </summary>
        public const string CreateTab = "createTab";
    }

    /// <summary>
    /// The outcome of a navigation.
    /// </summary>
    public interface INavigationResult
    {
        /// <summary>Gets whether the navigation took place.</summary>
        bool Success { get; }

        /// <summary>Gets the error that stopped it, if any.</summary>
        Exception Exception { get; }
    }

    /// <summary>
    /// The default navigation result.
    /// </summary>
    public class NavigationResult : INavigationResult
    {
        /// <inheritdoc/>
        public bool Success { get; set; }

        /// <inheritdoc/>
        public Exception Exception { get; set; }
    }

    /// <summary>
    /// Navigates between registered pages. Paths are registered names separated by '/', each optionally
    /// followed by '?key=value&amp;…'; a leading '/' replaces the whole page stack.
    /// </summary>
    public interface INavigationService
    {
        /// <summary>
        /// Navigates to a path.
        /// </summary>
        /// <param name="name">The path.</param>
        /// <returns>The outcome.</returns>
        Task<INavigationResult> NavigateAsync(string name);

        /// <summary>
        /// Navigates to a path, handing <paramref name="parameters"/> to each page of it.
        /// </summary>
        /// <param name="name">The path.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>The outcome.</returns>
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters);

        /// <summary>
        /// Goes back one page (or closes the top modal page).
        /// </summary>
        /// <returns>The outcome.</returns>
        Task<INavigationResult> GoBackAsync();

        /// <summary>
        /// Goes back one page, handing <paramref name="parameters"/> to the page returned to.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>The outcome.</returns>
        Task<INavigationResult> GoBackAsync(INavigationParameters parameters);

        /// <summary>
        /// Navigates to a path given as a URI (an absolute URI replaces the page stack).
        /// </summary>
        /// <param name="uri">The path.</param>
        /// <returns>The outcome.</returns>
        Task<INavigationResult> NavigateAsync(Uri uri);

        /// <summary>
        /// Navigates to a path given as a URI, handing <paramref name="parameters"/> to each page of it.
        /// </summary>
        /// <param name="uri">The path.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>The outcome.</returns>
        Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters);
    }

    /// <summary>
    /// Navigation helpers on any <see cref="INavigationService"/>.
    /// </summary>
    public static class INavigationServiceExtensions
    {
        /// <summary>
        /// Goes back to the first page of the navigation stack, handing it <paramref name="parameters"/>.
        /// A service not made by Prism (e.g. a wrapper) works from the page on screen.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="parameters">The parameters, or null.</param>
        /// <returns>The outcome.</returns>
        public static Task<INavigationResult> GoBackToRootAsync(this INavigationService navigationService, INavigationParameters parameters = null)
            => PageNavigationService.For(navigationService).GoBackToRootAsync(parameters);
    }
    /// <summary>
    /// Implemented by pages or view models told about navigation to and from their page.
    /// </summary>
    public interface INavigationAware
    {
        /// <summary>
        /// Called when the page has been navigated to (new or gone back to).
        /// </summary>
        /// <param name="parameters">The navigation parameters.</param>
        void OnNavigatedTo(INavigationParameters parameters);

        /// <summary>
        /// Called when navigation leaves the page.
        /// </summary>
        /// <param name="parameters">The navigation parameters.</param>
        void OnNavigatedFrom(INavigationParameters parameters);
    }

    /// <summary>
    /// Implemented by pages or view models initialized once, before their page is shown.
    /// </summary>
    public interface IInitialize
    {
        /// <summary>
        /// Called once after the page is created.
        /// </summary>
        /// <param name="parameters">The navigation parameters.</param>
        void Initialize(INavigationParameters parameters);
    }

    /// <summary>
    /// Implemented by pages or view models initialized once, asynchronously, before their page is shown.
    /// </summary>
    public interface IInitializeAsync
    {
        /// <summary>
        /// Called once after the page is created; awaited before the page is shown.
        /// </summary>
        /// <param name="parameters">The navigation parameters.</param>
        /// <returns>A task.</returns>
        Task InitializeAsync(INavigationParameters parameters);
    }

    /// <summary>
    /// Implemented by pages or view models told when their page leaves for good.
    /// </summary>
    public interface IDestructible
    {
        /// <summary>
        /// Called when the page is removed from navigation.
        /// </summary>
        void Destroy();
    }
}

namespace Prism.AppModel
{
    /// <summary>
    /// Implemented by pages or view models told when their page appears and disappears.
    /// </summary>
    public interface IPageLifecycleAware
    {
        /// <summary>Called when the page appears.</summary>
        void OnAppearing();

        /// <summary>Called when the page disappears.</summary>
        void OnDisappearing();
    }
}

namespace Prism.Navigation.TabbedPages
{
    using System.Threading.Tasks;

    /// <summary>
    /// Tab selection on any <see cref="INavigationService"/>.
    /// </summary>
    public static class TabbedNavigationExtensions
    {
        /// <summary>
        /// Selects the tab showing the page registered as <paramref name="name"/> in the tabbed page that
        /// holds the service's page (or the page on screen); the tabs are told OnNavigatedFrom/OnNavigatedTo.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="name">The registered name of the tab's page.</param>
        /// <param name="parameters">Parameters for the selected tab, or null.</param>
        /// <returns>The outcome.</returns>
        public static Task<INavigationResult> SelectTabAsync(this INavigationService navigationService, string name, INavigationParameters parameters = null)
            => PageNavigationService.For(navigationService).SelectTabAsync(name, parameters);
    }
}
