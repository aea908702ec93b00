/*
 * Extends the route push definition with a list of relevant GIP link strings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models
{
    public class PushDefinition : BaseRoutePushDefinition {

        [JsonProperty("relevant_gip_links")]
        public List<string> RelevantGipLinks { get; set; }

    }
}
