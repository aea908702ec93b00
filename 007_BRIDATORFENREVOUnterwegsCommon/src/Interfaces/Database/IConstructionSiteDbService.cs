/*
 * Reads construction site entities through an optional Func predicate that defaults to null.
 * OverrideAllAsync takes a whole entity sequence in one call, not single items.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database
{
    public interface IConstructionSiteDbService
    {
        Task<IList<ConstructionSiteEntity>> GetAllAsync(Func<ConstructionSiteEntity, bool> func = default);

        Task OverrideAllAsync(IEnumerable<ConstructionSiteEntity> construcitonSites);
    }
}
