/*
 * Loads VInfo tiles from the Odo backend and turns them into VInfoModel objects. It drops entries
 * whose Text or Headline is blank before converting them. It returns null on failure, on an
 * exception or when nothing is left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager
{
    public class VInfoManager : IVInfoManager
    {
        private readonly BackendServices.BackendServices _backendServices;
        private readonly ILoggerProxy _logger;

        public VInfoManager(BackendServices.BackendServices backendServices, ILoggerProxy logger)
        {
            _backendServices = backendServices;
            _logger = logger;
        }

        public async Task<IEnumerable<VInfoModel>> GetVInfoAsync()
        {
            try
            {
                var result = await _backendServices.Odo.GetVInfoTileAsync(false);

                // A NotModified status is accepted even though IsSuccess is false. A null result
                // fails both checks, so it returns null.
                if (result?.IsSuccess != true && result?.StatusCode != HttpStatusCode.NotModified)
                {
                    _logger.Error("The {0} has finished failed.", nameof(Interfaces.BackendServices.IOdoService.GetVInfoTileAsync));
                    return null;
                }
                // remove the empty vinfo from the response due the "api error" with the empty Text and Headline attributes
                result.Data?.RemoveAll(x => string.IsNullOrWhiteSpace(x.Text) || string.IsNullOrWhiteSpace(x.Headline));

                // Null or emptied data gives null. Otherwise it returns a deferred Select that
                // converts each item when enumerated.
                return result.Data?.Any() != true ? null : result.Data?.Select(x => x.Convert());
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
                return null;
            }
        }
    }
}
