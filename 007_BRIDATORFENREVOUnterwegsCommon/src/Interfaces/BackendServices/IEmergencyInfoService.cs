/*
 * Declares one parameterless call that fetches emergency information platforms from the backend,
 * wrapped in a ServiceResponse.
 */
using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.EmergencyInfo.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.BackendServices
{
    public interface IEmergencyInfoService
    {
        Task<ServiceResponse<IEnumerable<EmergencyInfoPlatform>>> GetEmergencyInfoAsync();
    }
}
