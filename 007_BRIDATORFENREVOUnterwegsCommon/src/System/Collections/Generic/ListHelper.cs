using System.Collections.Generic;

namespace System.Collections.Generic
{
    public static class ListHelper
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
        /// Gets an item after the specified <paramref name="item"/> in the specified List <paramref name="list"/>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">The List</param>
        /// <param name="item">The item</param>
        /// <returns>The item</returns>
        public static T GetItemAfter<T>(this IList<T> list, T item)
        {
            // IndexOf finds the first equal element, so with duplicates the neighbour of the first
            // occurrence is returned.
            var index = list.IndexOf(item);
            // For the last item there is no successor and default is returned, as for an item not
            // in the list.
            if (index != -1 && index + 1 < list.Count)
                return list[index + 1];
            // Default of T is null for references and zero for value types, which is
            // indistinguishable from a real zero element.
            return default;
        }

        /// <summary>
        /// Gets an item before the specified <paramref name="item"/> in the specified List <paramref name="list"/>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">The List</param>
        /// <param name="item">The item</param>
        /// <returns>The item</returns>
        public static T GetItemBefore<T>(this IList<T> list, T item)
        {
            var index = list.IndexOf(item);
            // For the first item, index 0, there is no predecessor and default is returned.
            if (index != -1 && index - 1 >= 0)
                return list[index - 1];
            return default;
        }

        #endregion
    }
}
