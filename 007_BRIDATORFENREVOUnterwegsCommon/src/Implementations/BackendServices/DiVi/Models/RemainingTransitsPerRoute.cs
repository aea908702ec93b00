/*
 * One entry of a sold product's remainingTransitsPerRoute list, pairing a route id and prefix with
 * the transits left; every value may be null.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models
{
    public class RemainingTransitsPerRoute
    {
        [JsonProperty(PropertyName = "remainingTransits")]
        public int? RemainingTransits { get; set; }

        [JsonProperty(PropertyName = "routeId")]
        public int? RouteId { get; set; }

        [JsonProperty(PropertyName = "routePrefix")]
        public string RoutePrefix { get; set; }
    }
}
