/*
 * Models one push-notification schedule as read by Newtonsoft.Json from the backend. It holds an
 * active flag, one flag per weekday, a time window, and the push, route and definition ids.
 * HighwayPushDefinition and BaseRoutePushDefinition add their own fields on top of it. Any bool
 * key the JSON leaves out reads as false, and the nullable numbers read as null.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models
{
    public class BasePushDefinition
    {
        [JsonProperty("active")]
        public bool Active { get; set; }

        [JsonProperty("day_fri")]
        public bool DayFri { get; set; }

        [JsonProperty("day_mon")]
        public bool DayMon { get; set; }

        [JsonProperty("day_sat")]
        public bool DaySat { get; set; }

        [JsonProperty("day_sun")]
        public bool DaySun { get; set; }

        [JsonProperty("day_thu")]
        public bool DayThu { get; set; }

        [JsonProperty("day_tue")]
        public bool DayTue { get; set; }

        [JsonProperty("day_wed")]
        public bool DayWed { get; set; }

        [JsonProperty("definition_id")]
        public int? DefinitionId { get; set; }

        /// <summary>
        /// Dates and times stay as the backend's text, and nothing in this model parses them.
        /// </summary>
        [JsonProperty("expiration_date")]
        public string ExpirationDate { get; set; }

        [JsonProperty("platform")]
        public string Platform { get; set; }

        [JsonProperty("priority")]
        public int? Priority { get; set; }

        [JsonProperty("push_id")]
        public string PushId { get; set; }

        [JsonProperty("push_time_from")]
        public string PushTimeFrom { get; set; }

        [JsonProperty("push_time_to")]
        public string PushTimeTo { get; set; }

        [JsonProperty("route_id")]
        public string RouteId { get; set; }
    }
}
