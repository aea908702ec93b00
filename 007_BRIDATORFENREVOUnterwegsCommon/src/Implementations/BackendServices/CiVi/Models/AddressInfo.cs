/*
 * Holds a named location with optional coordinates, read from the address_info object of a CiVi
 * destination; latitude and longitude stay null when the JSON omits them.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.CiVi.Models
{
    public class AddressInfo
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "latitude")]
        public double? Latitude { get; set; }

        [JsonProperty(PropertyName = "longitude")]
        public double? Longitude { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }
}
