/*
 * Stores WebCamModel items in batches. It has a get with an optional predicate that defaults to
 * null, a remove-all, and a separate batch call for favorite updates.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;


namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database
{
    public interface IWebCameraDbService
    {
        Task AddOrUpdateAsync(IEnumerable<WebCamModel> webCameras);

        Task<IList<WebCamModel>> GetAsync(Func<WebCamModel, bool> func = null);

        Task RemoveAllAsync();

        /// <summary>
        /// Favorite changes go through this call, which takes a sequence, rather than through
        /// AddOrUpdateAsync.
        /// </summary>
        Task UpdateFavoriteAsync(IEnumerable<WebCamModel> webCameras);
    }
}
