/*
 * Fluent builder: And and Remove take a key and return the builder, and PrepareQuery returns one
 * predicate.
 */
using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    public interface IQueryBuilder<T>
    {
        IQueryBuilder<T> And(string key, Func<T, bool> func);

        Func<T, bool> PrepareQuery();

        IQueryBuilder<T> Remove(string key);
    }
}
