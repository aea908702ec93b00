using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database
{
    /// <summary>
    /// Local store for sales locations.
    /// </summary>
    public interface ISalesLocationDbService
    {
        Task<IList<SalesLocationEntity>> GetAsync(Func<SalesLocationEntity, bool> func = null);

        /// <summary>
        /// This replaces all stored sales locations.
        /// </summary>
        Task OverrideAllAsync(IEnumerable<SalesLocationEntity> salesLocations);
    }
}
