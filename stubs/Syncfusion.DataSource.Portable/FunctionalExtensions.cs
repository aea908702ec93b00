// Stands in for the extension methods of Syncfusion.DataSource.Extensions.
using System;
using System.Collections.Generic;

namespace Syncfusion.DataSource.Extensions
{
    /// <summary>
    /// Extension methods on sequences.
    /// </summary>
    public static class FunctionalExtensions
    {
        /// <summary>
        /// Runs <paramref name="action"/> on each item of <paramref name="source"/> in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }
    }
}
