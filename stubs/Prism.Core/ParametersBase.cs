// Stands in for Prism.Core's ParametersBase (namespace Prism.Common): the key/value list behind navigation parameters.
namespace Prism.Common
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// An ordered list of key/value pairs; a key may occur more than once.
    /// </summary>
    public abstract class ParametersBase : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        /// <summary>
        /// Gets the number of entries.
        /// </summary>
        public int Count => _entries.Count;

        /// <summary>
        /// Adds an entry.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

        /// <summary>
        /// Tells whether an entry has the key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>True when present.</returns>
        public bool ContainsKey(string key) => _entries.Any(e => e.Key == key);

        /// <summary>
        /// Gets the first value of the key as <typeparamref name="T"/>, or default when the key is missing.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="key">The key.</param>
        /// <returns>The value or default.</returns>
        public T GetValue<T>(string key)
        {
            TryGetValue(key, out T value);
            return value;
        }

        /// <summary>
        /// Gets every value of the key as <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="key">The key.</param>
        /// <returns>The values in order.</returns>
        public IEnumerable<T> GetValues<T>(string key) => _entries.Where(e => e.Key == key).Select(e => ConvertValue<T>(e.Value)).ToList();

        /// <summary>
        /// Gets the first value of the key as <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="key">The key.</param>
        /// <param name="value">The value, or default when the key is missing.</param>
        /// <returns>True when the key is present.</returns>
        public bool TryGetValue<T>(string key, out T value)
        {
            foreach (var entry in _entries)
            {
                if (entry.Key == key)
                {
                    value = ConvertValue<T>(entry.Value);
                    return true;
                }
            }

            value = default;
            return false;
        }

        /// <inheritdoc/>
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Converts a stored value (an object, or a string from a query) to <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">The wanted type.</typeparam>
        /// <param name="value">The stored value.</param>
        /// <returns>The converted value; default for null.</returns>
        internal static T ConvertValue<T>(object value)
        {
            if (value == null)
            {
                return default;
            }

            if (value is T typed)
            {
                return typed;
            }

            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target.IsEnum)
            {
                return (T)(value is string text ? Enum.Parse(target, text) : Enum.ToObject(target, value));
            }

            return (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }
    }
}
