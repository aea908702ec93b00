/*
 * Result of LoginLongTimeTokenAsync: a session id, a long-time token and the customer id, besides
 * the inherited error fields.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models
{
    public class LongTimeLoginResponse : BaseDiviResponse
    {
        [JsonProperty("longTimeToken")]
        public string LongTimeToken { get; set; }

        [JsonProperty("sessionId")]
        public string SessionId { get; set; }

        [JsonProperty("customerId")]
        public string CustomerId { get; set; }
    }
}
