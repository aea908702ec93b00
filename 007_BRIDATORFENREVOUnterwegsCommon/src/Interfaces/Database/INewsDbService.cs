/*
 * The read is named GetAllAsync, yet it still accepts an optional filter that defaults to null.
 * OverrideAllAsync takes all news entities together.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database
{
    public interface INewsDbService
    {
        Task<IList<NewsEntity>> GetAllAsync(Func<NewsEntity, bool> func = null);

        Task OverrideAllAsync(IEnumerable<NewsEntity> news);
    }
}
