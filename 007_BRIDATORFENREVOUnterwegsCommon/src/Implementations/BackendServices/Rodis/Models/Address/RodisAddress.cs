/*
 * Carries one address result (coordinates, distance, name and optional type) mapped from JSON
 * keys. The private setters are filled either by Json.NET, which JsonProperty lets write them, or
 * once by the full constructor.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Address
{
    public class RodisAddress
    {
        public RodisAddress() //parameterless constructor for Desrialzer
        {
        }

        /// <summary>
        /// Every numeric property ends up non-null here, while a deserialized instance leaves any
        /// missing key null.
        /// </summary>
        public RodisAddress(double latitude, double longitude, double distance, string name, RodisAddressType? type)
        {
            Latitude = latitude;
            Longitude = longitude;
            Distance = distance;
            Name = name;
            Type = type;
        }

        [JsonProperty("distance")]
        public double? Distance { get; private set; }

        [JsonProperty("latitude")]
        public double? Latitude { get; private set; }

        [JsonProperty("longitude")]
        public double? Longitude { get; private set; }

        [JsonProperty("name")]
        public string Name { get; private set; }

        [JsonProperty("type")]
        public RodisAddressType? Type { get; private set; }
    }
}
