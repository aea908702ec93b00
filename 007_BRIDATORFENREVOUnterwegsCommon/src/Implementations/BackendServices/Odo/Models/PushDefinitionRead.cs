/*
 * Extends the route push definition with gip_link_list, held as one string, not a list.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models
{
    public class PushDefinitionRead : BaseRoutePushDefinition
    {
        [JsonProperty("gip_link_list")]
        public string GipLinkList { get; set; }
    }
}
