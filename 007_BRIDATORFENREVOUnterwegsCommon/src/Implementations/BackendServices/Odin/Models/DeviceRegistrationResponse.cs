/*
 * Reply to device registration; every field can be absent, so IsSuccessful is null rather than
 * false when missing, and expiration_time is parsed by Newtonsoft into a DateTime.
 */
using Newtonsoft.Json;
using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odin.Models
{
    public class DeviceRegistrationResponse
    {
        [JsonProperty("error_message")]
        public string ErrorMessage { get; set; }

        [JsonProperty("expiration_time")]
        public DateTime? ExpirationTime { get; set; }

        [JsonProperty("installation_id")]
        public string InstallationId { get; set; }

        [JsonProperty("is_successful")]
        public bool? IsSuccessful { get; set; }
    }
}
