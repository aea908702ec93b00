/*
 * Reply to a wallet ticket download, adding url, token and id to the fields inherited from
 * BaseDiviResponse.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models
{
    public class WalletTicketDownloadResponse : BaseDiviResponse
    {
        [JsonProperty(PropertyName = "url")]
        public string Url { get; set; }

        [JsonProperty(PropertyName = "token")]
        public string Token { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
    }
}
