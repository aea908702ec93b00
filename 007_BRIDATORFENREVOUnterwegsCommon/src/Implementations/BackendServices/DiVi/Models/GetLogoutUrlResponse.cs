/*
 * Result of GetLogoutUrlAsync: the sign-out URL and a flag that defaults to false when its key is
 * absent.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models
{
    public class GetLogoutUrlResponse : BaseDiviResponse
    {
        [JsonProperty("logoutUrl")]
        public string LogoutUrl { get; set; }

        [JsonProperty("ciamLogoutRequired")]
        public bool CiamLogoutRequired { get; set; }
    }
}
