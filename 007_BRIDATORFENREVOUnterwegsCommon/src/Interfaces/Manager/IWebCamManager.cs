/*
 * Declares the asynchronous webcam contract: downloading and storing webcams, reading them from a
 * cache with an optional predicate, reading favorites with or without the cache, looking webcams
 * up by identifiers, and updating a single favorite.
 */
#nullable enable

using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    public interface IWebCamManager
    {
        public Task DownloadAndStoreWebCamsAsync();

        /// <summary>
        /// Both parameters are optional: func defaults to null and setWebCamGroups defaults to
        /// true, so a bare call passes no predicate.
        /// </summary>
        public Task<IEnumerable<WebCamModel>> GetAllWebCamsFromCacheAsync(Func<WebCamModel, bool>? func = null, bool setWebCamGroups = true);

        public Task<IEnumerable<WebCamModel>> GetFavoriteWebCamsAsync();

        public Task<IEnumerable<WebCamModel>> GetFavoriteWebCamsFromCacheAsync();

        /// <summary>
        /// keepOrder defaults to false; the overload below takes all identifiers in a single string
        /// instead of a sequence.
        /// </summary>
        public Task<IEnumerable<WebCamModel>> GetWebCamsByIdsAsync(IEnumerable<string> ids, bool keepOrder = false);

        public Task<IEnumerable<WebCamModel>> GetWebCamsByIdsAsync(string ids);

        public Task UpdateFavoriteWebCamAsync(WebCamModel webcam);
    }
}
