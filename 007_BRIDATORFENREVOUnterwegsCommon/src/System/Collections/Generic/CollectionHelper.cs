using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;

namespace System.Collections.Generic
{
    public static class CollectionHelper
    {
        #region Fields, Properties

        #endregion

        #region Events

        #endregion

        #region Constructors

        #endregion

        #region Finalizers

        #endregion

        #region Methods

        /// <summary>
        /// Adds the elements of the specified collection to the <see cref="ConcurrentBag{T}"/>.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection"></param>
        /// <param name="items"></param>
        public static void AddRange<T>(this ConcurrentBag<T> collection, IEnumerable<T> items)
        {
            // A null source is ignored, so callers may pass optional sequences without checks.
            if (items == null) return;
            foreach (var item in items)
                collection.Add(item);
        }

        /// <summary>
        /// Adds the elements of the specified collection to the <see cref="ICollection{T}"/>.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection"></param>
        /// <param name="items"></param>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            if (items == null) return;
            foreach (var item in items)
                collection.Add(item);
        }

        /// <summary>
        /// Enumerates on a thread pool thread so slow or lazy sources do not block the UI thread.
        /// </summary>
        public static async Task<List<T>> CreateListInBackgroundAsync<T>(this IEnumerable<T> enumerable)
        {
            var items = new List<T>();
            await Task.Run(() =>
                           {
                               // The list is filled only inside the task and returned after it
                               // completes, so no other thread touches it meanwhile.
                               using var enumerator = enumerable.GetEnumerator();
                               while (enumerator.MoveNext())
                               {
                                   // Null elements are skipped, so the result can be shorter than
                                   // the source; for {a, null, b} it holds two items.
                                   if (enumerator.Current != null)
                                       items.Add(enumerator.Current);
                               }
                           });
            return items;
        }

        /// <summary>
        /// Adds items to the <see cref="ICollection{T}"/> and clears it, if needed.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection"></param>
        /// <param name="items"></param>
        public static void Init<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            // With null items the collection keeps bridator old content instead of being cleared.
            if (items == null) return;
            // Clear runs only when there is something to remove, which avoids a reset on an
            // already empty collection.
            if (collection.Any()) collection.Clear();
            collection.AddRange(items);
        }

        /// <summary>
        /// Returns true if the enumerable is null or empty.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="enumerable"></param>
        public static bool IsEmptyOrNull<T>(this IEnumerable<T> enumerable)
        {
            return enumerable == null || !enumerable.Any();
        }

        /// <summary>
        /// Removes all the elements from the <see cref="ICollection{T}"/> based on a condition defined in the specified predicate <paramref name="match"/>.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection"></param>
        /// <param name="match"></param>
        /// <returns>The number of removed items.</returns>
        public static int RemoveAll<T>(this ICollection<T> collection, Predicate<T> match)
        {
            // Matches are copied into an array first, because removing while iterating the
            // collection itself would invalidate the enumerator.
            var itemsToRemove = collection.Where(i => match(i)).ToArray();
            foreach (var item in itemsToRemove)
                collection.Remove(item);
            // Counts matches, not successful removals; duplicates removed by value still count
            // once each.
            return itemsToRemove.Length;
        }

        /// <summary>
        /// Removes from a collection the items contained in the specified <paramref name="itemsToRemove"/>.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection"></param>
        /// <param name="itemsToRemove"></param>
        public static void RemoveRange<T>(this ICollection<T> collection, IEnumerable<T> itemsToRemove)
        {
            if (itemsToRemove == null) return;
            foreach (var item in itemsToRemove)
                collection.Remove(item);
        }

        /// <summary>
        /// Unlike CreateListInBackgroundAsync, null elements are kept here.
        /// </summary>
        public static async Task<List<T>> ToListInBackgroundAsync<T>(this IEnumerable<T> enumerable)
        {
            return await Task.Run(() =>
                                  {
                                      var resultList = new List<T>();
                                      using var enumerator = enumerable.GetEnumerator();
                                      while (enumerator.MoveNext())
                                          resultList.Add(enumerator.Current);
                                      return resultList;
                                  });
        }

        /// <summary>
        /// Runs the query on a thread pool thread so database work happens off the calling thread.
        /// </summary>
        public static async Task<IList<T>> ToListInBackgroundAsync<T>(this IOrderedQueryable<T> enumerable)
        {
            return await Task.Run(() =>
                                  {
                                      IList<T> resultList = enumerable.ToList();
                                      return resultList;
                                  });
        }

        #endregion
    }
}
