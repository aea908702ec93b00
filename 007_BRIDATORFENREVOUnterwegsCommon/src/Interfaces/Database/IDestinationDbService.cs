/*
 * Works on destinations one at a time: AddOrUpdateAsync and RemoveAsync each take a single
 * DestinationEntity. GetAsync returns a list, optionally narrowed by a predicate that defaults to
 * null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database
{
    public interface IDestinationDbService
    {
        Task AddOrUpdateAsync(DestinationEntity destination);

        Task<IList<DestinationEntity>> GetAsync(Func<DestinationEntity, bool> func = default);

        Task RemoveAsync(DestinationEntity destination);
    }
}
