/*
 * Sign-in URL returned by GetLoginUrlAsync, plus the inherited error fields.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models
{
    public class GetLoginUrlResponse : BaseDiviResponse
    {
        [JsonProperty("loginUrl")]
        public string LoginUrl { get; set; }
    }
}
