/*
 * One CiVi destination mapped from snake_case JSON keys; it is returned by GetDestinationsAsync
 * and posted back by SetDestinationsAsync.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.CiVi.Models
{
    public class Destination
    {
        [JsonProperty(PropertyName = "location_id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "icon_reference")]
        public string Icon { get; set; }

        [JsonProperty(PropertyName = "color")]
        public string Color { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "address_info")]
        public AddressInfo Address { get; set; }

        /// <summary>
        /// Kept as a raw string, so no date conversion happens in this model.
        /// </summary>
        [JsonProperty(PropertyName = "usage_timestamp")]
        public string UsageTimestamp { get; set; }
    }
}
