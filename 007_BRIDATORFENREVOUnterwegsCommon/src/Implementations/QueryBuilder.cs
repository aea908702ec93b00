using System;
using System.Collections.Generic;
using System.Linq;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <summary>
    /// Keeps conditions under keys; the prepared query is true where every condition holds.
    /// </summary>
    public class QueryBuilder<T> : IQueryBuilder<T>
    {
        private readonly Dictionary<string, Func<T, bool>> _conditions = new Dictionary<string, Func<T, bool>>();

        /// <inheritdoc />
        public IQueryBuilder<T> And(string key, Func<T, bool> func)
        {
            _conditions[key] = func;
            return this;
        }

        /// <inheritdoc />
        public Func<T, bool> PrepareQuery()
        {
            var conditions = _conditions.Values.ToList();
            return item => conditions.All(condition => condition(item));
        }

        /// <inheritdoc />
        public IQueryBuilder<T> Remove(string key)
        {
            _conditions.Remove(key);
            return this;
        }
    }
}
