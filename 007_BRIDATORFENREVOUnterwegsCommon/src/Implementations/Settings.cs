using System;
using System.Collections.Concurrent;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using Prism.Ioc;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <summary>
    /// Hands out one shared instance per settings group.
    /// </summary>
    public class Settings : ISettings
    {
        private static readonly ConcurrentDictionary<Type, object> _groups = new ConcurrentDictionary<Type, object>();

        /// <summary>
        /// The settings group of type T, built by the container on first use and kept afterwards.
        /// </summary>
        public static T Instance<T>()
        {
            return (T)_groups.GetOrAdd(typeof(T), _ => ContainerLocator.Container.Resolve<T>());
        }
    }
}
