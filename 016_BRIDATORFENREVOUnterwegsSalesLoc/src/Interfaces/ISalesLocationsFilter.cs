using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.Interfaces
{
    public interface ISalesLocationsFilter
    {
        /// <summary>
        /// Null count, query, radius or ordered means the caller sets no such condition for the lookup.
        /// </summary>
        Task<IEnumerable<SalesLocationModel>> GetAsync(string identifier,
            double currentLatitude, double currentLongitude,
            int? count = null,
            QueryBuilder<SalesLocationModel> queryBuilder = null,
            int? fixedSearchRadius = null,
            bool? ordered = null);

        /// <summary>
        /// Returns synchronously despite bridator name; filterName selects which earlier results to
        /// read.
        /// </summary>
        IEnumerable<SalesLocationModel> GetFromCacheAsync(string filterName);
    }
}
