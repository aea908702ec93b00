// Stands in for Prism.Forms' regions (namespaces Prism.Regions, Prism.Regions.Navigation): only what the project calls.
namespace Prism.Regions.Navigation
{
    using System;
    using Prism.Navigation;

    /// <summary>
    /// What a region view is told when it is navigated to.
    /// </summary>
    public interface INavigationContext
    {
        /// <summary>Gets the parameters of the request (empty when none were given).</summary>
        INavigationParameters Parameters { get; }
    }

    /// <summary>
    /// The outcome of a region request, handed to its callback.
    /// </summary>
    public interface IRegionNavigationResult
    {
        /// <summary>Gets true when the view was shown, false when the request failed.</summary>
        bool? Result { get; }

        /// <summary>Gets the error of a failed request.</summary>
        Exception Error { get; }
    }

    /// <summary>
    /// Implemented by region views or their view models told when they are navigated to.
    /// </summary>
    public interface IRegionAware
    {
        /// <summary>
        /// Called each time a request shows the view in its region.
        /// </summary>
        /// <param name="navigationContext">The request's context.</param>
        void OnNavigatedTo(INavigationContext navigationContext);
    }

    /// <summary>
    /// The default navigation context.
    /// </summary>
    internal sealed class NavigationContext : INavigationContext
    {
        public NavigationContext(INavigationParameters parameters)
        {
            Parameters = parameters;
        }

        public INavigationParameters Parameters { get; }
    }

    /// <summary>
    /// The default region request result.
    /// </summary>
    internal sealed class RegionNavigationResult : IRegionNavigationResult
    {
        public bool? Result { get; set; }

        public Exception Error { get; set; }
    }
}

namespace Prism.Regions
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using Prism.Ioc;
    using Prism.Navigation;
    using Prism.Regions.Navigation;
    using Xamarin.Forms;

    /// <summary>
    /// The regions known to the region manager.
    /// </summary>
    public interface IRegionCollection
    {
        /// <summary>
        /// Tells whether a region of that name is on a live page.
        /// </summary>
        /// <param name="regionName">The region name.</param>
        /// <returns>True when known.</returns>
        bool ContainsRegionWithName(string regionName);
    }

    /// <summary>
    /// Shows registered views in named regions.
    /// </summary>
    public interface IRegionManager
    {
        /// <summary>Gets the known regions.</summary>
        IRegionCollection Regions { get; }

        /// <summary>
        /// Shows the view registered as <paramref name="uri"/> (a name, optionally with '?key=value…') in the
        /// region, binds its view model, calls its region hook, then the callback.
        /// </summary>
        /// <param name="regionName">The region name.</param>
        /// <param name="uri">The registered view name.</param>
        /// <param name="navigationCallback">Told the outcome.</param>
        /// <param name="navigationParameters">Parameters for the view, or null.</param>
        void RequestNavigate(string regionName, string uri, Action<IRegionNavigationResult> navigationCallback, INavigationParameters navigationParameters = null);
    }

    /// <summary>
    /// The region manager. A <see cref="ContentView"/> becomes a region when XAML sets
    /// <c>prism:RegionManager.RegionName</c> on it; the latest live view of a name is the region.
    /// </summary>
    public class RegionManager : IRegionManager, IRegionCollection
    {
        /// <summary>
        /// The attached property naming a region.
        /// </summary>
        public static readonly BindableProperty RegionNameProperty =
            BindableProperty.CreateAttached("RegionName", typeof(string), typeof(RegionManager), null, propertyChanged: OnRegionNameChanged);

        private readonly IContainerProvider _container;
        private readonly List<(string Name, WeakReference<ContentView> Host)> _regions = new List<(string, WeakReference<ContentView>)>();
        private readonly ConditionalWeakTable<View, string> _shownNames = new ConditionalWeakTable<View, string>();
        private readonly ConditionalWeakTable<ContentView, Dictionary<string, View>> _keptViews = new ConditionalWeakTable<ContentView, Dictionary<string, View>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="RegionManager"/> class.
        /// </summary>
        /// <param name="container">The container region views and view models are resolved from.</param>
        public RegionManager(IContainerProvider container)
        {
            _container = container;
        }

        /// <inheritdoc/>
        public IRegionCollection Regions => this;

        /// <summary>
        /// Gets the region name of a view.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <returns>The region name.</returns>
        public static string GetRegionName(BindableObject view) => (string)view.GetValue(RegionNameProperty);

        /// <summary>
        /// Sets the region name of a view, making it a region.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="value">The region name.</param>
        public static void SetRegionName(BindableObject view, string value) => view.SetValue(RegionNameProperty, value);

        /// <inheritdoc/>
        public bool ContainsRegionWithName(string regionName) => FindRegion(regionName) != null;

        /// <inheritdoc/>
        public void RequestNavigate(string regionName, string uri, Action<IRegionNavigationResult> navigationCallback, INavigationParameters navigationParameters = null)
        {
            var result = new RegionNavigationResult { Result = true };
            try
            {
                var region = FindRegion(regionName) ?? throw new KeyNotFoundException($"No region named '{regionName}' is on a live page.");
                int queryStart = uri.IndexOf('?');
                string name = queryStart < 0 ? uri : uri.Substring(0, queryStart);
                if (!ViewFactory.RegionViews.TryGetValue(name, out var entry))
                {
                    throw new KeyNotFoundException($"No view is registered for region navigation under the name '{name}'.");
                }

                var parameters = NavigationParameters.Create(navigationParameters, queryStart < 0 ? null : uri.Substring(queryStart + 1), NavigationMode.New);
                var view = region.Content;
                if (view == null || !_shownNames.TryGetValue(view, out var shownName) || shownName != name)
                {
                    // A region keeps the views it showed: going back to a name shows its view again.
                    var kept = _keptViews.GetOrCreateValue(region);
                    if (!kept.TryGetValue(name, out view))
                    {
                        view = (View)ViewFactory.Create(entry, _container, FindPage(region));
                        _shownNames.AddOrUpdate(view, name);
                        kept[name] = view;
                    }

                    region.Content = view;
                }

                var context = new NavigationContext(parameters);
                ViewFactory.Invoke<IRegionAware>(view, a => a.OnNavigatedTo(context));
            }
            catch (Exception ex)
            {
                result = new RegionNavigationResult { Result = false, Error = ex };
            }

            navigationCallback?.Invoke(result);
        }

        private static void OnRegionNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ContentView host && newValue is string name && ContainerLocator.Container?.Resolve<IRegionManager>() is RegionManager manager)
            {
                lock (manager._regions)
                {
                    manager._regions.Add((name, new WeakReference<ContentView>(host)));
                }
            }
        }

        private static Page FindPage(Element element)
        {
            for (var parent = element.Parent; parent != null; parent = parent.Parent)
            {
                if (parent is Page page)
                {
                    return page;
                }
            }

            return null;
        }

        private ContentView FindRegion(string regionName)
        {
            lock (_regions)
            {
                _regions.RemoveAll(r => !r.Host.TryGetTarget(out _));
                for (int i = _regions.Count - 1; i >= 0; i--)
                {
                    if (_regions[i].Name == regionName && _regions[i].Host.TryGetTarget(out var host))
                    {
                        return host;
                    }
                }
            }

            return null;
        }
    }
}
