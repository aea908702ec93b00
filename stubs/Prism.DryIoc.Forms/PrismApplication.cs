// Stands in for Prism.DryIoc.Forms (namespace Prism.DryIoc): PrismApplication and the container extension on DryIoc.
namespace Prism.DryIoc
{
    using System;
    using System.Collections.Generic;
    using global::DryIoc;
    using Prism.Ioc;

    /// <summary>
    /// A Prism application whose container is DryIoc.
    /// </summary>
    public abstract class PrismApplication : PrismApplicationBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrismApplication"/> class.
        /// </summary>
        /// <param name="platformInitializer">The platform's initializer, or null.</param>
        protected PrismApplication(IPlatformInitializer platformInitializer)
            : base(platformInitializer)
        {
        }

        /// <inheritdoc/>
        protected override IContainerExtension CreateContainerExtension() => new DryIocContainerExtension();
    }

    /// <summary>
    /// Prism's container interfaces over a DryIoc <see cref="Container"/>.
    /// </summary>
    public class DryIocContainerExtension : IContainerExtension<IContainer>
    {
        private readonly Container _container = new Container();

        /// <inheritdoc/>
        public IContainer Instance => _container;

        /// <inheritdoc/>
        public IContainerRegistry Register(Type from, Type to)
        {
            _container.Register(from, to, false);
            return this;
        }

        /// <inheritdoc/>
        public IContainerRegistry RegisterSingleton(Type from, Type to)
        {
            _container.Register(from, to, true);
            return this;
        }

        /// <inheritdoc/>
        public IContainerRegistry RegisterInstance(Type type, object instance)
        {
            _container.RegisterInstance(type, instance);
            return this;
        }

        /// <inheritdoc/>
        public object Resolve(Type type) => _container.Resolve(type, null);

        /// <inheritdoc/>
        public object Resolve(Type type, params (Type Type, object Instance)[] parameters)
        {
            var args = new Dictionary<Type, object>();
            foreach (var (argType, instance) in parameters)
            {
                args[argType] = instance;
            }

            return _container.Resolve(type, args);
        }
    }

    /// <summary>
    /// Reaches the DryIoc container behind Prism's registry.
    /// </summary>
    public static class PrismIocExtensions
    {
        /// <summary>
        /// Gets the DryIoc container; it sees every registration, earlier and later.
        /// </summary>
        /// <param name="containerRegistry">Prism's registry.</param>
        /// <returns>The DryIoc container.</returns>
        public static IContainer GetContainer(this IContainerRegistry containerRegistry)
            => ((IContainerExtension<IContainer>)containerRegistry).Instance;
    }
}
