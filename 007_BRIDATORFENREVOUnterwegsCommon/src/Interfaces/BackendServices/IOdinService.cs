/*
 * Declares backend calls for push notifications: registering a device by registration id, device
 * token and platform, and writing or deleting push definitions. Highway definitions have their own
 * write and delete pair, separate from general ones, and each delete names its definition by push
 * id plus definition id.
 */
using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odin.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models;
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.BackendServices
{
    public interface IOdinService
    {
        Task<ServiceResponse<PushDeleteResponse>> DeleteHighwayPushDefinitionAsync(string pushId, string definitionId);

        Task<ServiceResponse<PushDeleteResponse>> DeletePushDefinitionAsync(string pushId, string definitionId);

        Task<ServiceResponse<DeviceRegistrationResponse>> RegisterDeviceAsync(string registrationId, string deviceToken, string platform);

        Task<ServiceResponse<PushWriteResponse>> WriteHighwayPushDefinitionAsync(HighwayPushDefinition pushDefinition);

        Task<ServiceResponse<PushWriteResponse>> WritePushDefinitionAsync(PushDefinition pushDefinition);
    }
}
