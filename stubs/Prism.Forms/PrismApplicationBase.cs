// Stands in for Prism.Forms' application base (namespace Prism): builds the container, registers the
// platform's, the app's and the modules' types, initializes the modules, then the app.
namespace Prism
{
    using System;
    using System.Linq;
    using Prism.Events;
    using Prism.Ioc;
    using Prism.Modularity;
    using Prism.Navigation;
    using Prism.Regions;
    using Prism.Services;
    using Xamarin.Forms;

    /// <summary>
    /// Registers the types a platform head supplies.
    /// </summary>
    public interface IPlatformInitializer
    {
        /// <summary>
        /// Registers the platform's types.
        /// </summary>
        /// <param name="containerRegistry">The container.</param>
        void RegisterTypes(IContainerRegistry containerRegistry);
    }

    /// <summary>
    /// A Xamarin.Forms application run by Prism. The constructor creates the container, makes it
    /// <see cref="ContainerLocator.Container"/>, registers Prism's services, calls the platform
    /// initializer's and the app's <c>RegisterTypes</c>, <see cref="ConfigureModuleCatalog"/>, each
    /// module's <c>RegisterTypes</c> and <c>OnInitialized</c> in catalog order (modules marked
    /// OnDemand are left out), then <see cref="OnInitialized"/>.
    /// </summary>
    public abstract class PrismApplicationBase : Application
    {
        private readonly IContainerExtension _containerExtension;

        /// <summary>
        /// Initializes a new instance of the <see cref="PrismApplicationBase"/> class.
        /// </summary>
        /// <param name="platformInitializer">The platform's initializer, or null.</param>
        protected PrismApplicationBase(IPlatformInitializer platformInitializer)
        {
            ContainerLocator.SetContainerExtension(CreateContainerExtension);
            _containerExtension = (IContainerExtension)ContainerLocator.Container;

            _containerExtension.RegisterInstance(typeof(IContainerExtension), _containerExtension);
            _containerExtension.RegisterInstance(typeof(IContainerProvider), _containerExtension);
            _containerExtension.RegisterInstance(typeof(IContainerRegistry), _containerExtension);
            _containerExtension.RegisterSingleton(typeof(IEventAggregator), typeof(EventAggregator));
            _containerExtension.Register(typeof(INavigationService), typeof(PageNavigationService));
            _containerExtension.RegisterSingleton(typeof(IRegionManager), typeof(RegionManager));
            _containerExtension.RegisterSingleton(typeof(IPageDialogService), typeof(PageDialogService));

            platformInitializer?.RegisterTypes(_containerExtension);
            RegisterTypes(_containerExtension);

            var moduleCatalog = new ModuleCatalog();
            _containerExtension.RegisterInstance(typeof(IModuleCatalog), moduleCatalog);
            ConfigureModuleCatalog(moduleCatalog);
            foreach (var moduleInfo in moduleCatalog.Modules.Where(m => m.InitializationMode == InitializationMode.WhenAvailable).ToList())
            {
                try
                {
                    var module = (IModule)_containerExtension.Resolve(moduleInfo.ModuleType);
                    module.RegisterTypes(_containerExtension);
                    module.OnInitialized(_containerExtension);
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException($"Module '{moduleInfo.ModuleName}' failed to initialize: {ex.Message}", ex);
                }
            }

            OnInitialized();
        }

        /// <summary>
        /// Gets the application's container.
        /// </summary>
        public IContainerProvider Container => _containerExtension;

        /// <summary>
        /// Creates the container.
        /// </summary>
        /// <returns>The container.</returns>
        protected abstract IContainerExtension CreateContainerExtension();

        /// <summary>
        /// Registers the app's own types (none by default).
        /// </summary>
        /// <param name="containerRegistry">The container.</param>
        protected virtual void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }

        /// <summary>
        /// Adds the app's modules to the catalog.
        /// </summary>
        /// <param name="moduleCatalog">The catalog.</param>
        protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
        }

        /// <summary>
        /// Called once the container and the modules are ready.
        /// </summary>
        protected abstract void OnInitialized();
    }
}
