/*
 * Typed object cache: RefreshCache supplies objects per type and optional name, and GetObjects
 * reads them back, filtered by an optional predicate.
 */
using System;
using System.Collections.Generic;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    public interface IApplicationCache
    {
        List<T> GetObjects<T>(Func<T, bool> func = default, string name = default);

        void RefreshCache<T>(IEnumerable<T> objects, string name = default);

    }
}
