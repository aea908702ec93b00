/*
 * Body for push/install with snake_case keys; OdinService puts the device token in DeviceId and
 * the registration id in InstallationId.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odin.Models
{
    public class DeviceRegistrationRequest
    {
        [JsonProperty("device_id")]
        public string DeviceId { get; set; }

        [JsonProperty("installation_id")]
        public string InstallationId { get; set; }

        [JsonProperty("platform")]
        public string Platform { get; set; }
    }
}
