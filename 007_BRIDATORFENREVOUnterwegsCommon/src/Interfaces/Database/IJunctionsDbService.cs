/*
 * Reads junction entities with an optional predicate that defaults to null. All junctions are
 * handed to OverrideAllAsync as one sequence.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database
{
    public interface IJunctionsDbService
    {
        Task<IList<JunctionEntity>> GetAsync(Func<JunctionEntity, bool> func = null);

        Task OverrideAllAsync(IEnumerable<JunctionEntity> entities);
    }
}
