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
        /// <summary>
        /// The settings group of type T, as the container holds it.
        /// </summary>
        public static T Instance<T>()
        {
            return ContainerLocator.Container.Resolve<T>();
        }
    }
}
