// Stands in for DryIoc (IContainer, Container): only what the project and the Prism stand-in call.
namespace DryIoc
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// The container as the project's code sees it through <c>GetContainer()</c>.
    /// </summary>
    public interface IContainer
    {
        /// <summary>
        /// Resolves a service: the registered instance, the shared singleton, a new transient or, for an
        /// unregistered concrete class, a new instance built by its greediest resolvable constructor.
        /// </summary>
        /// <typeparam name="T">The service type.</typeparam>
        /// <returns>The service.</returns>
        T Resolve<T>();

        /// <summary>
        /// Registers a ready object: every later resolve of <typeparamref name="T"/> returns it.
        /// </summary>
        /// <typeparam name="T">The service type.</typeparam>
        /// <param name="instance">The object to hand out.</param>
        void RegisterInstance<T>(T instance);
    }

    /// <summary>
    /// A small reflection-based container: transient, singleton and instance registrations, constructor
    /// injection by the greediest constructor whose parameters can be resolved (optional parameters fall
    /// back to their defaults), and unregistered concrete classes built on demand.
    /// </summary>
    public class Container : IContainer
    {
        private const int MaxDepth = 12;

        private readonly ConcurrentDictionary<Type, Registration> _registrations = new ConcurrentDictionary<Type, Registration>();
        private readonly object _singletonLock = new object();

        /// <summary>
        /// Registers <paramref name="implementationType"/> for <paramref name="serviceType"/>, replacing an earlier registration.
        /// </summary>
        /// <param name="serviceType">The type asked for.</param>
        /// <param name="implementationType">The class built for it.</param>
        /// <param name="singleton">True for one shared instance, false for a new instance per resolve.</param>
        public void Register(Type serviceType, Type implementationType, bool singleton)
        {
            _registrations[serviceType] = new Registration { ImplementationType = implementationType, IsSingleton = singleton };
        }

        /// <summary>
        /// Registers a ready object for <paramref name="serviceType"/>, replacing an earlier registration.
        /// </summary>
        /// <param name="serviceType">The type asked for.</param>
        /// <param name="instance">The object handed out.</param>
        public void RegisterInstance(Type serviceType, object instance)
        {
            _registrations[serviceType] = new Registration { ImplementationType = instance?.GetType(), IsSingleton = true, Instance = instance, HasInstance = true };
        }

        /// <inheritdoc/>
        public void RegisterInstance<T>(T instance) => RegisterInstance(typeof(T), instance);

        /// <inheritdoc/>
        public T Resolve<T>() => (T)Resolve(typeof(T), null);

        /// <summary>
        /// Resolves <paramref name="serviceType"/>. Objects in <paramref name="args"/> are used for
        /// parameters of their type throughout the transient part of the object graph (not inside singletons).
        /// </summary>
        /// <param name="serviceType">The type asked for.</param>
        /// <param name="args">Objects to use for parameters of their key type, or null.</param>
        /// <returns>The service.</returns>
        public object Resolve(Type serviceType, IDictionary<Type, object> args)
        {
            return Resolve(serviceType, args, 0);
        }

        private object Resolve(Type serviceType, IDictionary<Type, object> args, int depth)
        {
            if (args != null && args.TryGetValue(serviceType, out var arg))
            {
                return arg;
            }

            if (depth > MaxDepth)
            {
                throw new InvalidOperationException($"Unable to resolve {serviceType}: dependency chain too deep (cycle?).");
            }

            if (_registrations.TryGetValue(serviceType, out var registration))
            {
                if (registration.HasInstance)
                {
                    return registration.Instance;
                }

                if (!registration.IsSingleton)
                {
                    return Create(registration.ImplementationType, args, depth);
                }

                lock (_singletonLock)
                {
                    if (!registration.HasInstance)
                    {
                        registration.Instance = Create(registration.ImplementationType, null, depth);
                        registration.HasInstance = true;
                    }

                    return registration.Instance;
                }
            }

            if (serviceType.IsGenericType && _registrations.TryGetValue(serviceType.GetGenericTypeDefinition(), out var open))
            {
                // An open generic registration is closed with the asked type's arguments.
                return Create(open.ImplementationType.MakeGenericType(serviceType.GetGenericArguments()), args, depth);
            }

            if (IsConcrete(serviceType))
            {
                return Create(serviceType, args, depth);
            }

            throw new InvalidOperationException($"Unable to resolve {serviceType}: it is not registered and is no concrete class.");
        }

        private object Create(Type type, IDictionary<Type, object> args, int depth)
        {
            var constructor = SelectConstructor(type, args, depth);
            if (constructor == null)
            {
                throw new InvalidOperationException($"Unable to resolve {type}: no constructor has resolvable parameters.");
            }

            var parameters = constructor.GetParameters();
            var values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                var parameter = parameters[i];
                values[i] = CanResolve(parameter.ParameterType, args, depth + 1)
                    ? Resolve(parameter.ParameterType, args, depth + 1)
                    : DefaultOf(parameter);
            }

            try
            {
                return constructor.Invoke(values);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                throw new InvalidOperationException($"Constructing {type} failed: {ex.InnerException.Message}", ex.InnerException);
            }
        }

        private ConstructorInfo SelectConstructor(Type type, IDictionary<Type, object> args, int depth)
        {
            return type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => p.HasDefaultValue || CanResolve(p.ParameterType, args, depth + 1)));
        }

        private bool CanResolve(Type type, IDictionary<Type, object> args, int depth)
        {
            if ((args != null && args.ContainsKey(type)) || _registrations.ContainsKey(type)
                || (type.IsGenericType && _registrations.ContainsKey(type.GetGenericTypeDefinition())))
            {
                return true;
            }

            return depth <= MaxDepth && IsConcrete(type) && SelectConstructor(type, args, depth) != null;
        }

        private static bool IsConcrete(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && type != typeof(string)
                && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructors().Length > 0;
        }

        private static object DefaultOf(ParameterInfo parameter)
        {
            if (parameter.HasDefaultValue && parameter.DefaultValue != null)
            {
                return parameter.DefaultValue;
            }

            return parameter.ParameterType.IsValueType ? Activator.CreateInstance(parameter.ParameterType) : null;
        }

        private sealed class Registration
        {
            public Type ImplementationType;
            public bool IsSingleton;
            public volatile bool HasInstance;
            public object Instance;
        }
    }
}
