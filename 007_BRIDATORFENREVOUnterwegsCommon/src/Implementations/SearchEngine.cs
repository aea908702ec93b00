using System.Collections.Generic;
using System.Linq;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <summary>
    /// Filters items with the query of a query builder.
    /// </summary>
    public class SearchEngine<T> : ISearchEngine<T>
    {
        /// <inheritdoc />
        public IEnumerable<T> Execute(IQueryBuilder<T> queryBuilder, IEnumerable<T> items)
        {
            var query = queryBuilder.PrepareQuery();
            return items.Where(query).ToList();
        }
    }
}
