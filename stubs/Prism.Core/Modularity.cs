// Stands in for Prism.Core's modularity (namespace Prism.Modularity): only what the project calls.
namespace Prism.Modularity
{
    using System;
    using System.Collections.Generic;
    using Prism.Ioc;

    /// <summary>
    /// A module: registers its types, then is told it has been initialized.
    /// </summary>
    public interface IModule
    {
        /// <summary>
        /// Registers the module's types.
        /// </summary>
        /// <param name="containerRegistry">The container.</param>
        void RegisterTypes(IContainerRegistry containerRegistry);

        /// <summary>
        /// Called after <see cref="RegisterTypes"/>.
        /// </summary>
        /// <param name="containerProvider">The container.</param>
        void OnInitialized(IContainerProvider containerProvider);
    }

    /// <summary>
    /// When a module is initialized.
    /// </summary>
    public enum InitializationMode
    {
        /// <summary>At application start.</summary>
        WhenAvailable,

        /// <summary>Only when asked for; not at application start.</summary>
        OnDemand,
    }

    /// <summary>
    /// Describes a module in the catalog.
    /// </summary>
    public class ModuleInfo
    {
        /// <summary>Gets or sets the module's name.</summary>
        public string ModuleName { get; set; }

        /// <summary>Gets or sets the module class (an <see cref="IModule"/>).</summary>
        public Type ModuleType { get; set; }

        /// <summary>Gets or sets when the module is initialized.</summary>
        public InitializationMode InitializationMode { get; set; }
    }

    /// <summary>
    /// The list of the application's modules, in the order they are initialized.
    /// </summary>
    public interface IModuleCatalog
    {
        /// <summary>Gets the modules in the order added.</summary>
        IEnumerable<ModuleInfo> Modules { get; }

        /// <summary>
        /// Adds a module.
        /// </summary>
        /// <param name="moduleInfo">The module.</param>
        /// <returns>This catalog.</returns>
        IModuleCatalog AddModule(ModuleInfo moduleInfo);
    }

    /// <summary>
    /// The default module catalog: a list in insertion order.
    /// </summary>
    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> _modules = new List<ModuleInfo>();

        /// <inheritdoc/>
        public IEnumerable<ModuleInfo> Modules => _modules;

        /// <inheritdoc/>
        public IModuleCatalog AddModule(ModuleInfo moduleInfo)
        {
            _modules.Add(moduleInfo);
            return this;
        }
    }
}
