using System;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;
using Microsoft.EntityFrameworkCore;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Database
{
    /// <summary>
    /// Service for the last-modified tokens of the backend functions
    /// </summary>
    /// <seealso cref="IBackendDbService" />
    public class BackendDbService : IBackendDbService
    {
        private readonly CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> _commonDbContextFactory;
        private readonly ILoggerProxy _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="BackendDbService"/> class.
        /// </summary>
        public BackendDbService(ILoggerProxy logger, CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> commonDbContextFactory)
        {
            _logger = logger;
            _commonDbContextFactory = commonDbContextFactory;
        }

        /// <inheritdoc />
        public async Task<LastModifiedTokensEntity> GetLastModificationTokenAsync(string functionName)
        {
            try
            {
                await using CommonDbContext context = _commonDbContextFactory.Create();
                return await context.LastModificationTokens.AsNoTracking()
                    .FirstOrDefaultAsync(t => t.FunctionName == functionName);
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
                return null;
            }
        }

        /// <inheritdoc />
        public async Task AddOrUpdateLastModificationTokenAsync(string functionName, string token)
        {
            try
            {
                await using CommonDbContext context = _commonDbContextFactory.Create();
                var entity = await context.LastModificationTokens.FirstOrDefaultAsync(t => t.FunctionName == functionName);
                if (entity == null)
                {
                    await context.LastModificationTokens.AddAsync(new LastModifiedTokensEntity { FunctionName = functionName, Token = token });
                }
                else
                {
                    entity.Token = token;
                }

                await context.SaveChangesAsync();
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }
    }
}
