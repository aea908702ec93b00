/*
 * JSON body of LoginAsync; the first key is serialized with a capital "Language" while the other
 * two are camelCase.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models
{
    public class LoginRequest
    {
        [JsonProperty("Language")]
        public string Language { get; set; }

        [JsonProperty("ciamAuthorizeCode")]
        public string CiamAuthorizeCode { get; set; }

        [JsonProperty("createLongTimeToken")]
        public bool CreateLongTimeToken { get; set; }
    }
}
