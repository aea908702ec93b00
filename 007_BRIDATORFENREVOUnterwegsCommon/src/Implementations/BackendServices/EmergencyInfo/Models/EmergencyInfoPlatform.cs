/*
 * Groups the notices for one platform name; Versions is typed as IEnumerable, and the adapter
 * fills it with a one-element array.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.EmergencyInfo.Models
{
    public class EmergencyInfoPlatform
    {
        [JsonProperty("platform")]
        public string Platform { get; set; }

        [JsonProperty("versions")]
        public IEnumerable<EmergencyInfoItem> Versions { get; set; }
    }
}
