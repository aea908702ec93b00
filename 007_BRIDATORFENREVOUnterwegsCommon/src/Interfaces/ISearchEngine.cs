using System.Collections.Generic;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    /// <summary>
    /// Applies a query builder to a sequence of items and returns a sequence.
    /// </summary>
    public interface ISearchEngine<T>
    {
        IEnumerable<T> Execute(IQueryBuilder<T> queryBuilder, IEnumerable<T> items);
    }
}
