namespace BRIDATOR.FENREVO.Unterwegs
{
    using Prism.Modularity;

    /// <summary>
    /// ModuleCatalogHelper.
    /// </summary>
    public static class ModuleCatalogHelper
    {
        /// <summary>
        /// Add the given generic Module typeto the Catalog.
        /// </summary>
        /// <typeparam name="T">Module type to register.</typeparam>
        /// <param name="moduleCatalog">ModuleCatalog.</param>
        /// <param name="loadOnDemand">LoadOnDemand.</param>
        public static void RegisterModule<T>(this IModuleCatalog moduleCatalog, bool loadOnDemand = false)
        {
            // The name is the type's simple name, so module classes with equal names in different
            // namespaces collide. By default, modules initialize at startup.
            moduleCatalog.AddModule(new ModuleInfo { ModuleName = typeof(T).Name, ModuleType = typeof(T), InitializationMode = loadOnDemand ? InitializationMode.OnDemand : InitializationMode.WhenAvailable });
        }
    }
}
