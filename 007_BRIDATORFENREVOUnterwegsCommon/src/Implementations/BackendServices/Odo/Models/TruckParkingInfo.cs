/*
 * Holds the occupancy of one truck parking site as nullable counts, plus a status text and a
 * DateTimeOffset update time that keeps its offset.
 */
using Newtonsoft.Json;
using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models
{
    public class TruckParkingInfo {
        [JsonProperty("checksum")]
        public long? Checksum { get; set; }


        /// <summary>
        /// Free, occupied and total counts are separate keys; this class never checks that they add
        /// up.
        /// </summary>
        [JsonProperty("free_parking_places")]
        public long? FreeParkingPlaces { get; set; }


        [JsonProperty("id")]
        public string Id { get; set; }


        [JsonProperty("number_parking_places")]
        public long? NumberParkingPlaces { get; set; }


        [JsonProperty("occupied_parking_places")]
        public long? OccupiedParkingPlaces { get; set; }


        [JsonProperty("status")]
        public string Status { get; set; }


        /// <summary>
        /// Non-nullable, so a missing key leaves default(DateTimeOffset).
        /// </summary>
        [JsonProperty("updatetime")]
        public DateTimeOffset UpdateTime { get; set; }
    }
}
