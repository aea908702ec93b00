/*
 * Body of LogoutAsync; unlike the login requests its language key is lowercase.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models
{
    public class LogoutRequest
    {
        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("longTimeToken")]
        public string LongTimeToken { get; set; }
    }
}
