// Stands in for Prism.Core's container abstractions (namespace Prism.Ioc): only what the project calls.
namespace Prism.Ioc
{
    using System;

    /// <summary>
    /// Resolves services from the application's container.
    /// </summary>
    public interface IContainerProvider
    {
        /// <summary>
        /// Resolves a service.
        /// </summary>
        /// <param name="type">The service type.</param>
        /// <returns>The service.</returns>
        object Resolve(Type type);

        /// <summary>
        /// Resolves a service, using the given objects for parameters of their type.
        /// </summary>
        /// <param name="type">The service type.</param>
        /// <param name="parameters">Pairs of parameter type and the object to use for it.</param>
        /// <returns>The service.</returns>
        object Resolve(Type type, params (Type Type, object Instance)[] parameters);
    }

    /// <summary>
    /// Registers services in the application's container.
    /// </summary>
    public interface IContainerRegistry
    {
        /// <summary>
        /// Registers <paramref name="to"/> for <paramref name="from"/>, a new instance per resolve.
        /// </summary>
        /// <param name="from">The service type.</param>
        /// <param name="to">The implementation type.</param>
        /// <returns>This registry.</returns>
        IContainerRegistry Register(Type from, Type to);

        /// <summary>
        /// Registers <paramref name="to"/> for <paramref name="from"/>, one shared instance.
        /// </summary>
        /// <param name="from">The service type.</param>
        /// <param name="to">The implementation type.</param>
        /// <returns>This registry.</returns>
        IContainerRegistry RegisterSingleton(Type from, Type to);

        /// <summary>
        /// Registers a ready object for <paramref name="type"/>.
        /// </summary>
        /// <param name="type">The service type.</param>
        /// <param name="instance">The object handed out.</param>
        /// <returns>This registry.</returns>
        IContainerRegistry RegisterInstance(Type type, object instance);
    }

    /// <summary>
    /// A container that both registers and resolves.
    /// </summary>
    public interface IContainerExtension : IContainerProvider, IContainerRegistry
    {
    }

    /// <summary>
    /// A container extension wrapping a concrete container.
    /// </summary>
    /// <typeparam name="TContainer">The wrapped container's type.</typeparam>
    public interface IContainerExtension<out TContainer> : IContainerExtension
    {
        /// <summary>
        /// Gets the wrapped container.
        /// </summary>
        TContainer Instance { get; }
    }

    /// <summary>
    /// Holds the application's container, so code without injection can reach it.
    /// </summary>
    public static class ContainerLocator
    {
        private static IContainerExtension _current;

        /// <summary>
        /// Gets the application's container (null until an application has set it).
        /// </summary>
        public static IContainerProvider Container => _current;

        /// <summary>
        /// Creates the container with <paramref name="factory"/> and makes it the current one.
        /// </summary>
        /// <param name="factory">Creates the container.</param>
        public static void SetContainerExtension(Func<IContainerExtension> factory)
        {
            _current = factory();
        }
    }

    /// <summary>
    /// Generic resolve helpers for <see cref="IContainerProvider"/>.
    /// </summary>
    public static class IContainerProviderExtensions
    {
        /// <summary>
        /// Resolves a service of type <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">The service type.</typeparam>
        /// <param name="provider">The container.</param>
        /// <returns>The service.</returns>
        public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));
    }

    /// <summary>
    /// Generic registration helpers for <see cref="IContainerRegistry"/>.
    /// </summary>
    public static class IContainerRegistryExtensions
    {
        /// <summary>
        /// Registers <typeparamref name="TTo"/> for <typeparamref name="TFrom"/>, a new instance per resolve.
        /// </summary>
        /// <typeparam name="TFrom">The service type.</typeparam>
        /// <typeparam name="TTo">The implementation type.</typeparam>
        /// <param name="registry">The container.</param>
        /// <returns>The container.</returns>
        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom
            => registry.Register(typeof(TFrom), typeof(TTo));

        /// <summary>
        /// Registers <typeparamref name="TTo"/> for <typeparamref name="TFrom"/>, one shared instance.
        /// </summary>
        /// <typeparam name="TFrom">The service type.</typeparam>
        /// <typeparam name="TTo">The implementation type.</typeparam>
        /// <param name="registry">The container.</param>
        /// <returns>The container.</returns>
        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom
            => registry.RegisterSingleton(typeof(TFrom), typeof(TTo));

        /// <summary>
        /// Registers the class <typeparamref name="T"/> as one shared instance.
        /// </summary>
        /// <typeparam name="T">The class.</typeparam>
        /// <param name="registry">The container.</param>
        /// <returns>The container.</returns>
        public static IContainerRegistry RegisterSingleton<T>(this IContainerRegistry registry)
            => registry.RegisterSingleton(typeof(T), typeof(T));

        /// <summary>
        /// Registers a ready object for <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">The service type.</typeparam>
        /// <param name="registry">The container.</param>
        /// <param name="instance">The object handed out.</param>
        /// <returns>The container.</returns>
        public static IContainerRegistry RegisterInstance<T>(this IContainerRegistry registry, T instance)
            => registry.RegisterInstance(typeof(T), instance);
    }
}
