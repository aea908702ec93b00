/*
 * News is available as NewsModel either through a fetch or from the cache.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    public interface INewsManager
    {
        Task<IEnumerable<NewsModel>> GetNewsAsync();

        Task<IEnumerable<NewsModel>> GetNewsFromCacheAsync();
    }
}
