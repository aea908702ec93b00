using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager
{
    /// <summary>
    /// Downloads the webcams, keeps them in the database and the cache and keeps the favourites in
    /// step with the user's account.
    /// </summary>
    public class WebCamManager : IWebCamManager
    {
        private readonly IApplicationCache _applicationCache;
        private readonly IApplicationStateManager _applicationStateManager;
        private readonly BackendServices.BackendServices _backendServices;
        private readonly ICiviManager _civiManager;
        private readonly ILoggerProxy _logger;
        private readonly IPerformanceManager _performanceManager;
        private readonly IWebCameraDbService _webCameraDbService;

        /// <summary>
        /// Initializes a new instance of the <see cref="WebCamManager"/> class.
        /// </summary>
        public WebCamManager(BackendServices.BackendServices backendServices, IWebCameraDbService webCameraDbService, ICiviManager civiManager,
            IApplicationCache applicationCache, IApplicationStateManager applicationStateManager, ILoggerProxy logger, IPerformanceManager performanceManager)
        {
            _backendServices = backendServices;
            _webCameraDbService = webCameraDbService;
            _civiManager = civiManager;
            _applicationCache = applicationCache;
            _applicationStateManager = applicationStateManager;
            _logger = logger;
            _performanceManager = performanceManager;
        }

        /// <inheritdoc />
        public async Task DownloadAndStoreWebCamsAsync()
        {
            try
            {
                _performanceManager.Start(PerformanceMetric.DataLoadingWebCams_DD);

                var response = await _backendServices.Odo.GetWebCamsAsync();
                if (!(response?.IsSuccess is true) && response?.StatusCode != System.Net.HttpStatusCode.NotModified)
                {
                    _logger.Error("The {0} has finished failed.", "GetWebCamsAsync");
                    return;
                }

                if (response.Data == null || !response.Data.Any())
                {
                    return;
                }

                // Favourites are a local choice, so they are carried over to the new rows.
                var favoriteIds = (await _webCameraDbService.GetAsync())?.Where(w => w.IsFavorite).Select(w => w.WcsId).ToHashSet() ?? new HashSet<string>();
                var webCams = response.Data.Select(w => w.Convert())
                    .Where(w => !string.IsNullOrEmpty(w.WcsId))
                    .GroupBy(w => w.WcsId)
                    .Select(g => g.First())
                    .ToList();
                webCams.ForEach(w => w.IsFavorite = favoriteIds.Contains(w.WcsId));

                await _webCameraDbService.RemoveAllAsync();
                await _webCameraDbService.AddOrUpdateAsync(webCams);
                await RefreshCacheFromTheDatabaseAsync();

                _performanceManager.Stop(PerformanceMetric.DataLoadingWebCams_DD);
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }

        /// <inheritdoc />
        public async Task<IEnumerable<WebCamModel>> GetAllWebCamsFromCacheAsync(Func<WebCamModel, bool> func = null, bool setWebCamGroups = true)
        {
            try
            {
                var webCams = _applicationCache.GetObjects<WebCamModel>();
                if (webCams == null || !webCams.Any())
                {
                    await RefreshCacheFromTheDatabaseAsync();
                    webCams = _applicationCache.GetObjects<WebCamModel>();
                }

                var result = (func == null ? webCams : webCams?.Where(func))?.ToList() ?? new List<WebCamModel>();
                if (setWebCamGroups)
                {
                    result.SetWebCamGroups();
                }

                return result;
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
                return Enumerable.Empty<WebCamModel>();
            }
        }

        /// <inheritdoc />
        public async Task<IEnumerable<WebCamModel>> GetFavoriteWebCamsAsync()
        {
            try
            {
                if (await _civiManager.IsUserLoggedInAsync())
                {
                    var favoriteIds = (await _civiManager.GetFavoriteWebcamsAsync()).ToHashSet();
                    var changed = (await GetAllWebCamsFromCacheAsync(null, false))
                        .Where(w => w.IsFavorite != favoriteIds.Contains(w.WcsId))
                        .ToList();
                    changed.ForEach(w => w.IsFavorite = !w.IsFavorite);
                    if (changed.Any())
                    {
                        await _webCameraDbService.UpdateFavoriteAsync(changed);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }

            return await GetFavoriteWebCamsFromCacheAsync();
        }

        /// <inheritdoc />
        public Task<IEnumerable<WebCamModel>> GetFavoriteWebCamsFromCacheAsync()
        {
            return GetAllWebCamsFromCacheAsync(w => w.IsFavorite);
        }

        /// <inheritdoc />
        public async Task<IEnumerable<WebCamModel>> GetWebCamsByIdsAsync(IEnumerable<string> ids, bool keepOrder = false)
        {
            var idList = ids?.Where(id => !string.IsNullOrWhiteSpace(id)).Select(id => id.Trim()).ToList();
            if (idList == null || !idList.Any())
            {
                return Enumerable.Empty<WebCamModel>();
            }

            var webCams = await GetAllWebCamsFromCacheAsync(null, false);
            if (!keepOrder)
            {
                return webCams.Where(w => idList.Contains(w.WcsId)).ToList();
            }

            var lookup = webCams.GroupBy(w => w.WcsId).ToDictionary(g => g.Key, g => g.First());
            return idList.Where(lookup.ContainsKey).Select(id => lookup[id]).ToList();
        }

        /// <inheritdoc />
        public Task<IEnumerable<WebCamModel>> GetWebCamsByIdsAsync(string ids)
        {
            return GetWebCamsByIdsAsync(ids?.Split('|'));
        }

        /// <inheritdoc />
        public async Task UpdateFavoriteWebCamAsync(WebCamModel webcam)
        {
            try
            {
                await _webCameraDbService.UpdateFavoriteAsync(new[] { webcam });

                var webCams = await GetAllWebCamsFromCacheAsync(null, false);
                foreach (var cached in webCams.Where(w => w.WcsId == webcam.WcsId))
                {
                    cached.IsFavorite = webcam.IsFavorite;
                }

                await _civiManager.SetFavoriteWebcamsAsync(webCams.Where(w => w.IsFavorite).Select(w => w.WcsId).ToList());
                _applicationStateManager.Fire(ApplicationStateTrigger.WebCamerasFavoriteChanged);
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }

        private async Task RefreshCacheFromTheDatabaseAsync()
        {
            _logger.Debug("Refresh cache from the DB");
            _applicationCache.RefreshCache(await _webCameraDbService.GetAsync());
        }
    }
}
