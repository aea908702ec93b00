/*
 * Keeps lists of objects in memory under a string key, which defaults to the type's simple name.
 * RefreshCache replaces the whole list for a key. GetObjects returns a new list that can be
 * filtered with a predicate. Items are stored as object and cast back on read, so reading a key
 * with a type other than the stored one fails with InvalidCastException.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <inheritdoc cref="IApplicationCache"/>
    public class ApplicationCache : IApplicationCache
    {
        private readonly ILoggerProxy _logger;

        /// <summary>
        /// A concurrent dictionary handles access to the keys; lists are swapped whole by
        /// RefreshCache and are not changed in place here.
        /// </summary>
        private readonly ConcurrentDictionary<string, List<object>> _objects = new ConcurrentDictionary<string, List<object>>();

        public ApplicationCache(ILoggerProxy logger)
        {
            _logger = logger;
        }

        /// <inheritdoc cref="IApplicationCache.GetObjects{T}(Func{T, bool}, string)"/>
        public List<T> GetObjects<T>(Func<T, bool> func = null, string name = null)
        {
            // For example typeof(Road).Name gives "Road"; types with the same simple name in
            // different namespaces share one key unless a name is passed.
            string key = string.IsNullOrEmpty(name) ? typeof(T).Name : name;

            _logger.Debug("Get objects of type '{0}' from cache", key);

            if (_objects.TryGetValue(key, out List<object> objects))
            {
                if (func != null)
                {
                    return objects.Cast<T>().Where(func).ToList();
                }

                return objects.Cast<T>().ToList();
            }
            _logger.Debug("There are no objects of type '{0}' in cache", key);
            // An unknown key gives an empty list, never null.
            return new List<T>();
        }

        /// <inheritdoc cref="IApplicationCache.RefreshCache{T}(IEnumerable{T}, string)"/>
        public void RefreshCache<T>(IEnumerable<T> objects, string name = null)
        {
            string key = string.IsNullOrEmpty(name) ? typeof(T).Name : name;

            _logger.Debug("Refresh objects of type '{0}' in cache", key);

            // The indexer adds the key or overwrites it, and ToList takes a snapshot, so later
            // changes to the passed sequence do not reach the cache.
            this._objects[key] = objects.Cast<object>().ToList();
        }
    }
}
