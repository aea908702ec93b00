using EFCore.BulkExtensions;
using BRIDATOR.FENREVO.CommonLibraries.Database.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Database
{
    /// <summary>
    /// Local store for the cached traffic cameras. Each call opens bridator own short-lived context from
    /// the factory, so no tracked state is kept between calls.
    /// </summary>
    public class WebCameraDbService : IWebCameraDbService
    {
        private readonly CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> _commonDbContext;
        private readonly ILoggerProxy _logger;

        public WebCameraDbService(
            ILoggerProxy logger,
            CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> commonDbContext)
        {
            _logger = logger;
            _commonDbContext = commonDbContext;
        }

        /// <summary>
        /// Inserts new cameras and updates existing ones in one bulk operation. Failures are logged
        /// and swallowed, so callers cannot tell a failed write from a successful one.
        /// </summary>
        public async Task AddOrUpdateAsync(IEnumerable<WebCamModel> webCameras)
        {
            try
            {
                await using var context = _commonDbContext.Create();

                // The sequence is materialised once here, so a lazy source is enumerated a single
                // time.
                await context.BulkInsertOrUpdateAsync(webCameras.ToList());

                await context.SaveChangesAsync();
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Returns every camera with bridator road loaded when func is null, otherwise only the matching
        /// ones. Returns null, not an empty list, when the query throws.
        /// </summary>
        public async Task<IList<WebCamModel>> GetAsync(Func<WebCamModel, bool> func = null)
        {
            try
            {
                await using var context = _commonDbContext.Create();
                
                // Because func is a compiled delegate rather than an expression, the filter cannot
                // be translated to SQL and is evaluated per row after loading.
                return func == null ? await context.WebCameras.Include(w => w.Road).ToListAsync() : (await context.WebCameras.Include(w => w.Road).ToListAsync()).Where(func).ToList();
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
                return null;
            }
        }
        /// <summary>
        /// Loads all cameras into memory and then bulk-deletes them. Errors are only logged.
        /// </summary>
        public async Task RemoveAllAsync()
        {
            try
            {
                await using var context = _commonDbContext.Create();
                await context.BulkDeleteAsync(context.WebCameras.ToList());
                await context.SaveChangesAsync();
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// Bulk-updates the given cameras as they are. Rows that do not exist are not inserted,
        /// unlike AddOrUpdateAsync.
        /// </summary>
        public async Task UpdateFavoriteAsync(IEnumerable<WebCamModel> webCameras)
        {
            try
            {
                await using var context = _commonDbContext.Create();

                await context.BulkUpdateAsync(webCameras.ToList());

                await context.SaveChangesAsync();
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }
    }
}
