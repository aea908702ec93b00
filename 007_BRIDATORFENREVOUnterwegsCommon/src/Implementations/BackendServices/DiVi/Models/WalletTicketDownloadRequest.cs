/*
 * Request body for a wallet ticket download; when serialized, the key is written as Language with
 * a capital letter, next to camelCase customerId and ticketId.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models
{
    public class WalletTicketDownloadRequest
    {
        [JsonProperty(PropertyName = "Language")]
        public string Language { get; set; }

        [JsonProperty(PropertyName = "customerId")]
        public string CustomerId { get; set; }

        [JsonProperty(PropertyName = "ticketId")]
        public string TicketId { get; set; }
    }
}
