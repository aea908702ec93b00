// Stands in for Prism.Forms' view registration and view-model location (RegisterForNavigation,
// RegisterForRegionNavigation, the naming convention and the page lifecycle hooks).
namespace Prism.Ioc
{
    using Prism.Navigation;
    using Xamarin.Forms;

    /// <summary>
    /// Registers pages and region views under the names navigation uses.
    /// </summary>
    public static class ViewRegistrationExtensions
    {
        /// <summary>
        /// Registers a page for navigation; its view model is found by naming convention.
        /// </summary>
        /// <typeparam name="TView">The page class.</typeparam>
        /// <param name="containerRegistry">The container.</param>
        /// <param name="name">The name used in navigation paths (default: the class name).</param>
        public static void RegisterForNavigation<TView>(this IContainerRegistry containerRegistry, string name = null)
            where TView : Page
            => ViewFactory.Pages[name ?? typeof(TView).Name] = new ViewFactory.Entry(typeof(TView), null);

        /// <summary>
        /// Registers a page for navigation with its view model class.
        /// </summary>
        /// <typeparam name="TView">The page class.</typeparam>
        /// <typeparam name="TViewModel">The view model class.</typeparam>
        /// <param name="containerRegistry">The container.</param>
        /// <param name="name">The name used in navigation paths (default: the class name).</param>
        public static void RegisterForNavigation<TView, TViewModel>(this IContainerRegistry containerRegistry, string name = null)
            where TView : Page
            where TViewModel : class
            => ViewFactory.Pages[name ?? typeof(TView).Name] = new ViewFactory.Entry(typeof(TView), typeof(TViewModel));

        /// <summary>
        /// Registers a view for region navigation; its view model is found by naming convention.
        /// </summary>
        /// <typeparam name="TView">The view class.</typeparam>
        /// <param name="containerRegistry">The container.</param>
        /// <param name="name">The name used in region requests (default: the class name).</param>
        public static void RegisterForRegionNavigation<TView>(this IContainerRegistry containerRegistry, string name = null)
            where TView : View
            => ViewFactory.RegionViews[name ?? typeof(TView).Name] = new ViewFactory.Entry(typeof(TView), null);

        /// <summary>
        /// Registers a view for region navigation with its view model class.
        /// </summary>
        /// <typeparam name="TView">The view class.</typeparam>
        /// <typeparam name="TViewModel">The view model class.</typeparam>
        /// <param name="containerRegistry">The container.</param>
        /// <param name="name">The name used in region requests (default: the class name).</param>
        public static void RegisterForRegionNavigation<TView, TViewModel>(this IContainerRegistry containerRegistry, string name = null)
            where TView : View
            where TViewModel : class
            => ViewFactory.RegionViews[name ?? typeof(TView).Name] = new ViewFactory.Entry(typeof(TView), typeof(TViewModel));
    }
}

namespace Prism.Navigation
{
    using System;
    using System.Collections.Concurrent;
    using System.Reflection;
    using System.Runtime.ExceptionServices;
    using Prism.AppModel;
    using Prism.Ioc;
    using Xamarin.Forms;

    /// <summary>
    /// Creates registered views, binds their view models and wires the page hooks.
    /// </summary>
    internal static class ViewFactory
    {
        public static readonly ConcurrentDictionary<string, Entry> Pages = new ConcurrentDictionary<string, Entry>();
        public static readonly ConcurrentDictionary<string, Entry> RegionViews = new ConcurrentDictionary<string, Entry>();

        /// <summary>
        /// Creates the view of <paramref name="entry"/>, resolves its view model with a navigation service
        /// bound to the view's page (or <paramref name="hostPage"/> for a region view) and sets it as BindingContext.
        /// </summary>
        public static BindableObject Create(Entry entry, IContainerProvider container, Page hostPage)
        {
            BindableObject view;
            try
            {
                view = entry.ViewType.GetConstructor(Type.EmptyTypes) != null
                    ? (BindableObject)Activator.CreateInstance(entry.ViewType)
                    : (BindableObject)container.Resolve(entry.ViewType);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }

            var viewModelType = entry.ViewModelType ?? FindViewModelType(entry.ViewType);
            if (viewModelType != null)
            {
                var navigationService = new PageNavigationService(container) { Page = view as Page ?? hostPage };
                view.BindingContext = container.Resolve(viewModelType, (typeof(INavigationService), navigationService));
            }

            if (view is Page page)
            {
                page.Appearing += (s, e) => Invoke<IPageLifecycleAware>(page, a => a.OnAppearing());
                page.Disappearing += (s, e) => Invoke<IPageLifecycleAware>(page, a => a.OnDisappearing());
            }

            return view;
        }

        /// <summary>
        /// Finds the view model by convention, in the view's assembly: <c>N.Views.X</c> gives
        /// <c>N.ViewModels.XViewModel</c>, or for a view named <c>…View</c> also <c>N.ViewModels.…ViewModel</c>.
        /// </summary>
        public static Type FindViewModelType(Type viewType)
        {
            string fullName = viewType.FullName;
            if (fullName == null || !fullName.Contains(".Views."))
            {
                return null;
            }

            string baseName = fullName.Replace(".Views.", ".ViewModels.");
            var found = viewType.Assembly.GetType(baseName + "ViewModel");
            if (found == null && baseName.EndsWith("View", StringComparison.Ordinal))
            {
                found = viewType.Assembly.GetType(baseName + "Model");
            }

            return found;
        }

        /// <summary>
        /// Calls <paramref name="action"/> on the view if it implements <typeparamref name="T"/> and on its view model if that does.
        /// </summary>
        public static void Invoke<T>(BindableObject view, Action<T> action)
            where T : class
        {
            if (view == null)
            {
                return;
            }

            if (view is T onView)
            {
                action(onView);
            }

            if (view.BindingContext is T onViewModel && !ReferenceEquals(view.BindingContext, view))
            {
                action(onViewModel);
            }
        }

        /// <summary>
        /// A registered view and, if named at registration, its view model.
        /// </summary>
        internal sealed class Entry
        {
            public Entry(Type viewType, Type viewModelType)
            {
                ViewType = viewType;
                ViewModelType = viewModelType;
            }

            public Type ViewType { get; }

            public Type ViewModelType { get; }
        }
    }
}
