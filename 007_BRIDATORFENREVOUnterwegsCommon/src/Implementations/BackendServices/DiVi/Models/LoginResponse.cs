/*
 * Session data from LoginAsync; CustomerId and LongTimeToken carry the same names that
 * LongTimeLoginRequest sends back when resuming with a long-time token.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models
{
    public class LoginResponse : BaseDiviResponse
    {
        [JsonProperty("customerId")]
        public string CustomerId { get; set; }

        [JsonProperty("longTimeToken")]
        public string LongTimeToken { get; set; }

        [JsonProperty("preferredLanguage")]
        public string PreferredLanguage { get; set; }

        [JsonProperty("sessionId")]
        public string SessionId { get; set; }
    }
}
