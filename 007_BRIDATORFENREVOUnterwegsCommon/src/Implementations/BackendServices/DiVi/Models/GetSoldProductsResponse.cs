/*
 * Payload of GetSoldProductsAsync: two lists that Newtonsoft leaves null, not empty, when their
 * keys are missing from the response.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models
{
    public class GetSoldProductsResponse : BaseDiviResponse
    {
        [JsonProperty("soldProducts")]
        public List<SoldProduct> SoldProducts { get; set; }

        [JsonProperty("postPayConfigurations")]
        public List<PostPayConfiguration> PostPayConfigurations { get; set; }
    }
}
