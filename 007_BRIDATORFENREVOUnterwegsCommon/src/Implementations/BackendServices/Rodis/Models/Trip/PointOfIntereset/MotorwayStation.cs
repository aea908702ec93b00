/*
 * Holds one motorway-station entry read from JSON, with members listed in key order. Like its
 * siblings, it is built only by PointOfInterestConverter when the base "type" value matches the
 * class name, and then filled by Json.NET's Populate. Compared with ChargingStation and TruckStop,
 * several keys carry different CLR types here, as noted on those members.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip.PointOfIntereset
{
    /// <summary>
    /// Shares its key set with TruckStop and ChargingStation, so code reading a key across the
    /// three must allow for the type differences noted below.
    /// </summary>
    public class MotorwayStation : PointOfInterest
    {
        [JsonProperty("address")]
        public string Address { get; set; }

        /// <summary>
        /// Nullable flags stay null when the key is missing or null, so a null means the feed gave
        /// no value rather than false.
        /// </summary>
        [JsonProperty("atm")]
        public bool? Atm { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("coach_friendly")]
        public bool? CoachFriendly { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("defibrillator")]
        public bool? Defibrillator { get; set; }

        /// <summary>
        /// Read as long?, while WebCam reads direction as int?.
        /// </summary>
        [JsonProperty("direction")]
        public long? Direction { get; set; }

        [JsonProperty("direction_txt")]
        public string DirectionTxt { get; set; }

        /// <summary>
        /// Not nullable, unlike the other models: a JSON null here is ignored, and like a
        /// missing field leaves false.
        /// </summary>
        [JsonProperty("electric", NullValueHandling = NullValueHandling.Ignore)]
        public bool Electric { get; set; }

        [JsonProperty("electric50_kw")]
        public long? Electric50Kw { get; set; }

        [JsonProperty("electric_above50_kw")]
        public long? ElectricAbove50Kw { get; set; }

        [JsonProperty("electric_comment")]
        public string ElectricComment { get; set; }

        /// <summary>
        /// Object here, string in ChargingStation; any JSON value lands here unconverted, with
        /// objects and arrays as JObject or JArray.
        /// </summary>
        [JsonProperty("emergency_info")]
        public object EmergencyInfo { get; set; }

        [JsonProperty("fastfood_hours")]
        public object FastFoodHours { get; set; }

        [JsonProperty("fastfood_name")]
        public string FastFoodName { get; set; }

        [JsonProperty("fastfood_status")]
        public bool? FastFoodStatus { get; set; }

        /// <summary>
        /// Object here, string in ChargingStation, so a string URL must be cast before use.
        /// </summary>
        [JsonProperty("fastfood_url_img")]
        public object FastFoodUrlImg { get; set; }

        [JsonProperty("food_hours")]
        public string FoodHours { get; set; }

        [JsonProperty("food_name")]
        public string FoodName { get; set; }

        [JsonProperty("food_status")]
        public bool? FoodStatus { get; set; }

        [JsonProperty("food_url_img")]
        public string FoodUrlImg { get; set; }

        [JsonProperty("gasoline_hours")]
        public string GasolineHours { get; set; }

        [JsonProperty("gasoline_name")]
        public string GasolineName { get; set; }

        [JsonProperty("gasoline_status")]
        public bool? GasolineStatus { get; set; }

        [JsonProperty("gasoline_url_img")]
        public string GasolineUrlImg { get; set; }

        [JsonProperty("general_status")]
        public string GeneralStatus { get; set; }

        [JsonProperty("handicap_accessible")]
        public bool? HandicapAccessible { get; set; }

        /// <summary>
        /// Typed object in every station model; primitive values arrive as boxed .NET values.
        /// </summary>
        [JsonProperty("highway_maintenance")]
        public object HighwayMaintenance { get; set; }

        [JsonProperty("hotel_hours")]
        public object HotelHours { get; set; }

        [JsonProperty("hotel_name")]
        public string HotelName { get; set; }

        [JsonProperty("hotel_status")]
        public bool? HotelStatus { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("internetterminal")]
        public bool? InternetTerminal { get; set; }

        /// <summary>
        /// Double, as in ChargingStation and TruckStop, while WebCam uses decimal? for km.
        /// </summary>
        [JsonProperty("km")]
        public double? Km { get; set; }

        /// <summary>
        /// This coordinate pair uses the latitude and longitude keys, whereas WebCam reads
        /// wgs84_lat and wgs84_lon.
        /// </summary>
        [JsonProperty("latitude")]
        public double? Latitude { get; set; }

        [JsonProperty("longitude")]
        public double? Longitude { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("parking_image")]
        public object ParkingImage { get; set; }

        /// <summary>
        /// Object rather than long? as in the sibling models, so any JSON value is accepted;
        /// compare after checking bridator runtime type.
        /// </summary>
        [JsonProperty("parking_record_id")]
        public object ParkingRecordId { get; set; }

        [JsonProperty("parking_spaces_car")]
        public long? ParkingSpacesCar { get; set; }

        [JsonProperty("parking_spaces_truck")]
        public long? ParkingSpacesTruck { get; set; }

        [JsonProperty("playground")]
        public bool? Playground { get; set; }

        [JsonProperty("postal_code")]
        public object PostalCode { get; set; }

        /// <summary>
        /// Read as long?, while WebCam reads road_id as int?.
        /// </summary>
        [JsonProperty("road_id")]
        public long? RoadId { get; set; }

        /// <summary>
        /// String here, while ChargingStation and TruckStop read shop_hours as object.
        /// </summary>
        [JsonProperty("shop_hours")]
        public string ShopHours { get; set; }

        [JsonProperty("shop_name")]
        public string ShopName { get; set; }

        /// <summary>
        /// Object in all three station models, so a JSON boolean arrives boxed rather than as
        /// bool?.
        /// </summary>
        [JsonProperty("shop_status")]
        public object ShopStatus { get; set; }

        [JsonProperty("shop_url_img")]
        public string ShopUrlImg { get; set; }

        [JsonProperty("shower")]
        public bool? Shower { get; set; }

        [JsonProperty("source")]
        public string Source { get; set; }

        [JsonProperty("toilet")]
        public bool? Toilet { get; set; }

        [JsonProperty("type2")]
        public string Type2 { get; set; }

        [JsonProperty("webcams")]
        public string Webcams { get; set; }

        [JsonProperty("wifi")]
        public bool? Wifi { get; set; }
    }
}
