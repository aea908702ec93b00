/*
 * Body of LoginLongTimeTokenAsync, pairing the customer id with a stored long-time token; Language
 * is serialized with a capital L.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models
{
    public class LongTimeLoginRequest
    {
        [JsonProperty("Language")]
        public string Language { get; set; }

        [JsonProperty("customerId")]
        public string CustomerId { get; set; }

        [JsonProperty("longTimeToken")]
        public string LongTimeToken { get; set; }
    }
}
