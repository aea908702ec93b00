/*
 * Keeps news in three layers: the backend, a local database and the application cache.
 * GetNewsAsync pulls from the backend into the database and then loads the database into the
 * cache. GetNewsFromCacheAsync reads the cache and only falls back to the database when the cache
 * is empty. Data flows from backend to database to cache, never the other way. Each step logs and
 * swallows its own exceptions, so a failed refresh leaves older data in place and the getters
 * still return what the cache holds.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
    using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
    using BRIDATOR.FENREVO.Unterwegs.Common.Models;

    /// <inheritdoc />
    public class NewsManager : INewsManager
    {
        private readonly IApplicationCache _applicationCache;
        private readonly BackendServices _backendServices;
        private readonly ILoggerProxy _logger;
        private readonly INewsDbService _newsDbService;

        /// <summary>
        /// Initializes a new instance of the <see cref="NewsManager" /> class.
        /// </summary>
        /// <param name="backendServices">The backend services</param>
        /// <param name="logger">The logger</param>
        /// <param name="newsDbService">The DB service-class for the news</param>
        /// <param name="applicationCache">The application cache</param>
        public NewsManager(BackendServices backendServices, ILoggerProxy logger, INewsDbService newsDbService, IApplicationCache applicationCache)
        {
            this._backendServices = backendServices;
            this._logger = logger;
            this._newsDbService = newsDbService;
            this._applicationCache = applicationCache;
        }

        /// <inheritdoc />
        public async Task<IEnumerable<NewsModel>> GetNewsAsync()
        {
            try
            {
                // Errors during the refresh are logged inside it, so a backend outage does not
                // throw here. The following read returns the cache as the refresh left it, which
                // may be older data.
                await this.RefreshDatabaseAndCacheFromBackendAsync();
                return this._applicationCache.GetObjects<NewsModel>();
            }
            catch (Exception exception)
            {
                this._logger.Error(exception.Message, exception);
                return null;
            }
        }

        /// <inheritdoc />
        public async Task<IEnumerable<NewsModel>> GetNewsFromCacheAsync()
        {
            try
            {
                this._logger.Debug("Get all news from the cache");
                var news = this._applicationCache.GetObjects<NewsModel>();
                // An empty cache counts the same as a missing one. The database is read and the
                // cache read again, which can still be empty if the database is.
                if (news == null || !news.Any())
                {
                    await this.RefreshCacheFromDatabaseAsync();
                    return this._applicationCache.GetObjects<NewsModel>();
                }

                return news;
            }
            catch (Exception exception)
            {
                this._logger.Error(exception.Message, exception);
                return null;
            }
        }

        /// <inheritdoc />
        public async Task RefreshDatabaseFromBackendAsync()
        {
            try
            {
                this._logger.Debug("Refreshing news-database from backend ...");

                var newsResponse = await this._backendServices.Odo.GetNewsAsync();
                // A null response and an unsuccessful one are both treated as failure, and the
                // database is left untouched.
                if (newsResponse?.IsSuccess != true)
                {
                    this._logger.Error("The {0} has finished failed.", nameof(this._backendServices.Odo.GetNewsAsync));
                    return;
                }

                var news = newsResponse.Data;
                // A successful but empty response also leaves the database as it is, so the
                // previous news survive.
                if (news == null || !news.Any())
                {
                    return;
                }

                // Each backend news item is converted to a database entity, and the whole set is
                // handed to OverrideAllAsync in one call.
                await this._newsDbService.OverrideAllAsync(news.Select(n => n.ConvertToEntity()));
            }
            catch (Exception exception)
            {
                this._logger.Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// Refreshes cache from the database
        /// </summary>
        private async Task RefreshCacheFromDatabaseAsync()
        {
            try
            {
                this._logger.Debug("Refreshing news-cache from the news-database ...");
                var newses = await this._newsDbService.GetAllAsync();

                // A null database result is passed on as null, so RefreshCache decides what a null
                // set means for the cache.
                var news = newses?.Select(e => e.ConvertToModel());
                this._applicationCache.RefreshCache(news);
            }
            catch (Exception exception)
            {
                this._logger.Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// Refreshes the database and the cache from the backend.
        /// </summary>
        private async Task RefreshDatabaseAndCacheFromBackendAsync()
        {
            try
            {
                // The order matters: the cache is built from the database, so reading it before
                // the backend write would load the old rows.
                await this.RefreshDatabaseFromBackendAsync();
                await this.RefreshCacheFromDatabaseAsync();
            }
            catch (Exception exception)
            {
                this._logger.Error(exception.Message, exception);
            }
        }
    }
}
