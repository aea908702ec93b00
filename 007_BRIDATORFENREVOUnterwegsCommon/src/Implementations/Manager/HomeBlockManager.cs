/*
 * Loads and saves the blocks shown on the home screen from a local database. Reads take a
 * predicate. When nothing matches, or nothing is stored, the defaults from IDefaultValueProvider
 * are returned instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager
{
    public class HomeBlockManager : IHomeBlockManager
    {
        private readonly IDefaultValueProvider _defaultValueProvider;
        private readonly IHomeBlockDbService _homeBlockDbService;

        private readonly CommonLibraries.Logging.ILogger _logger;


        public HomeBlockManager(IHomeBlockDbService homeBlockDbService, IDefaultValueProvider defaultValueProvider, CommonLibraries.Logging.ILogger logger)
        {
            _logger = logger;
            _homeBlockDbService = homeBlockDbService;
            _defaultValueProvider = defaultValueProvider;
        }

        /// <summary>
        /// The predicate is passed to the database service as is. An exception is logged and gives
        /// null, while an empty result gives the defaults instead.
        /// </summary>
        public async Task<IEnumerable<HomeBlockItemModel>> GetHomeBlocksAsync(Func<HomeBlockItemModel, bool> func)
        {
            try
            {
                var data = await _homeBlockDbService.GetAsync(func);

                if (data is null || !data.Any())
                {
                    // The defaults are only returned and are not written to the database, so later
                    // reads use them again until something is saved.
                    data = _defaultValueProvider.GetDefaultHomeBlocks();
                }

                return data;
            }
            catch (Exception exception)
            {
                _logger.Error(exception.Message, exception);
                return null;
            }
        }

        /// <summary>
        /// Adds or updates the given items. Errors are logged and not passed on, so the caller is
        /// not told if saving failed.
        /// </summary>
        public async Task SaveHomeBlocksAsync(IEnumerable<HomeBlockItemModel> list)
        {
            try
            {
                await _homeBlockDbService.AddOrUpdateAsync(list);
            }
            catch (Exception exception)
            {
                _logger.Error(exception.Message, exception);
            }
        }

    }
}
