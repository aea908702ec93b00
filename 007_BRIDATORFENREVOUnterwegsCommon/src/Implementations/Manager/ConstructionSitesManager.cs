/*
 * Keeps construction-site data in three layers, the backend, the local database and the in-memory
 * application cache, and serves reads from them. GetConstructionSitesAsync pulls backend data into
 * the database, reloads the cache from the database and then reads the cache.
 * GetConstructionSitesFromCacheAsync reads the cache first and goes to the database only when an
 * unnamed read comes back empty. Named cache lists are written only by
 * StoreConstructionSitesInCache, while the refresh methods fill the unnamed list. Several methods
 * log exceptions and swallow them, returning null or nothing.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager
{
    public class ConstructionSitesManager : IConstructionSitesManager
    {
        #region Private fields

        private readonly IApplicationCache _applicationCache;
        private readonly BackendServices.BackendServices _backendServices;
        private readonly IConstructionSiteDbService _constructionSiteDbService;
        private readonly ILoggerProxy _logger;
        private readonly IWebCamManager _webCamManager;

        #endregion Private fields

        #region Constructor

        /// <summary>
        /// Construcor
        /// </summary>
        /// <param name="webCamManager">the parameter <see cref="IWebCamManager"/></param>
        /// <param name="backendServices">the parameter <see cref="BackendServices.BackendServices"/></param>
        /// <param name="logger">the parameter <see cref="ILoggerProxy"/></param>
        /// <param name="constructionSiteDbService">the parameter <see cref="IConstructionSiteDbService"/></param>
        /// <param name="applicationCache">the parameter <see cref="IApplicationCache"/></param>
        public ConstructionSitesManager(
            IWebCamManager webCamManager,
            BackendServices.BackendServices backendServices,
            ILoggerProxy logger,
            IConstructionSiteDbService constructionSiteDbService,
            IApplicationCache applicationCache)
        {
            _webCamManager = webCamManager;
            _backendServices = backendServices;
            _logger = logger;
            _constructionSiteDbService = constructionSiteDbService;
            _applicationCache = applicationCache;
        }

        #endregion Constructor

        #region Public Methods

        /// <inheritdoc/>
        public async Task<IEnumerable<ConstructionSiteModel>> FindConstructionSitesInSurroundingAreas(LocationCoordinates currentLocation, IEnumerable<ConstructionSiteModel> constructionSites, double areaRadiusMeters, bool ordered = false)
        {
            // Each site is checked on bridator own task and added from several threads at once, so the
            // dictionary has to be concurrent; a plain Dictionary could lose entries or throw
            // while they run together.
            IDictionary<ConstructionSiteModel, double> result = new ConcurrentDictionary<ConstructionSiteModel, double>();

            // One task is started per site and all of them are awaited together, so the method
            // returns only after every site has been checked.
            await Task.WhenAll(constructionSites.Select(async construcitonSite =>
            {
                await Task.Factory.StartNew(() =>
                {
                    // distanceOne is measured to the KmFromPosition point and distanceTwo to the
                    // KmTo coordinates, so each site is tested at both of its ends.
                    var distanceOne = MapHelper.CalculateDistance(currentLocation.Latitude, currentLocation.Longitude, construcitonSite.KmFromPosition.Latitude, construcitonSite.KmFromPosition.Longitude);

                    var distanceTwo = MapHelper.CalculateDistance(currentLocation.Latitude, currentLocation.Longitude, construcitonSite.KmToLatitude, construcitonSite.KmToLongitude);

                    // A site is kept if either end is strictly inside the radius, but the stored
                    // value is always distanceOne. Example: radius 500, distanceOne 800 and
                    // distanceTwo 300 keeps the site with 800.
                    if (distanceOne < areaRadiusMeters || distanceTwo < areaRadiusMeters)
                    {
                        // IDictionary.Add throws ArgumentException when the key is already
                        // present, so a site that appears twice in the input makes Task.WhenAll
                        // fail.
                        result.Add(construcitonSite, distanceOne);
                    }
                });
            }));

            // When ordered, sites are sorted ascending by the distance to KmFromPosition.
            // Otherwise they come in dictionary order, which need not match the input order.
            return ordered ? result.OrderBy(x => x.Value).Select(x => x.Key) : result.Select(x => x.Key);
        }

        /// <inheritdoc/>
        public async Task<IEnumerable<ConstructionSiteModel>> GetConstructionSitesAsync()
        {
            try
            {
                // This refresh catches bridator own errors, so a failed backend call still falls
                // through to whatever is already in the cache.
                await RefreshDatabaseAndCacheFromBackendAsync();

                // The unnamed cache list is read, which is the list that the database refresh
                // fills.
                return _applicationCache.GetObjects<ConstructionSiteModel>();
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
                // Null, not an empty list, signals a failure, so callers have to tell the two
                // apart.
                return null;
            }
        }

        /// <inheritdoc/>
        public async Task<IEnumerable<ConstructionSiteModel>> GetConstructionSitesFromCacheAsync(string name = null)
        {
            try
            {
                _logger.Debug($"Get all construction sites from the cache");
                var results = _applicationCache.GetObjects<ConstructionSiteModel>(name: name);

                // The database fallback applies only to the unnamed list. A named lookup with
                // nothing stored returns its empty or null result as is, because named lists are
                // filled only by StoreConstructionSitesInCache.
                if (string.IsNullOrEmpty(name) && (results == null || !results.Any()))
                {
                    // This reloads from the database only. The backend is not contacted on this
                    // path.
                    await RefreshCacheFromDatabaseAsync();
                    return _applicationCache.GetObjects<ConstructionSiteModel>();
                }
                return results;
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
                return null;
            }
        }

        /// <inheritdoc/>
        public async Task<IEnumerable<WebCamModel>> GetWebcamsForConstructionSiteAsync(ConstructionSiteModel constructionSite)
        {
            var webCams = await _webCamManager.GetWebCamsByIdsAsync(constructionSite.WebcamIds);

            // Null from the webcam manager becomes an empty list, so callers can enumerate the
            // result without checking.
            if (webCams == null)
            {
                _logger.Warn($"Webcams for construction-site weren't found");
                return new List<WebCamModel>();
            }

            return webCams;
        }

        /// <inheritdoc/>
        public async Task RefreshDatabaseFromBackendAsync()
        {
            try
            {
                var response = await _backendServices.Odo.GetConstructionSitesAsync(true);

                // Any failed response other than 304 is logged and ends the refresh. A 304 falls
                // through, and so does a null response, whose null StatusCode also differs from
                // NotModified and returns here.
                if (response?.IsSuccess != true)
                {
                    if (response?.StatusCode != HttpStatusCode.NotModified)
                    {
                        _logger.Error("The {0} has finished failed.", nameof(_backendServices.Odo.GetConstructionSitesAsync));
                        return;
                    }
                }

                // From here on, the response is either successful or 304 Not Modified.
                var data = response.Data;

                // A null or empty list leaves the database untouched, so an empty backend answer
                // never overwrites stored sites. A 304 is only logged.
                if (data == null || !data.Any())
                {
                    if (response.StatusCode == HttpStatusCode.NotModified)
                    {
                        _logger.Info($"The data from the {nameof(_backendServices.Odo.GetConstructionSitesAsync)} service is not modified");
                    }
                    return;
                }

                // All backend models are converted to entities and handed to OverrideAllAsync in
                // one call.
                await _constructionSiteDbService.OverrideAllAsync(data.Select(c => c.ConvertToEntity()));
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }

        /// <inheritdoc/>
        public void StoreConstructionSitesInCache(IEnumerable<ConstructionSiteModel> constructionSitesModels, string name = null)
        {
            // A null or empty name stores nothing, so this method can never change the unnamed
            // list that the refresh methods own.
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            _logger.Debug("Store objects with {0} in cache", name);
            _applicationCache.RefreshCache(constructionSitesModels, name);
        }

        #endregion Public Methods

        #region Private Methods

        private async Task RefreshCacheFromDatabaseAsync()
        {
            try
            {
                _logger.Debug($"Refreshing construction site cache from the database ...");
                var entities = await _constructionSiteDbService.GetAllAsync();
                // If the database returns null, null is passed on to RefreshCache.
                var models = entities?.Select(e => e.ConvertToModel());
                _applicationCache.RefreshCache(models);
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// The database is written before the cache is reloaded, so the cache picks up the backend
        /// data in the same pass.
        /// </summary>
        private async Task RefreshDatabaseAndCacheFromBackendAsync()
        {
            try
            {
                await RefreshDatabaseFromBackendAsync();
                await RefreshCacheFromDatabaseAsync();
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }

        #endregion Private Methods
    }
}
