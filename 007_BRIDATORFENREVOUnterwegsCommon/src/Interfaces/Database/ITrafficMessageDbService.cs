using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database
{
    /// <summary>
    /// Local store for traffic messages.
    /// </summary>
    public interface ITrafficMessageDbService
    {
        Task<IList<TrafficMessageEntity>> GetAllAsync(Func<TrafficMessageEntity, bool> func = null);

        /// <summary>
        /// This replaces all stored traffic messages with the given set.
        /// </summary>
        Task OverrideAllAsync(IEnumerable<TrafficMessageEntity> traffics);
    }
}
