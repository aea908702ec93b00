/*
 * Holds one truck-stop entry read from JSON by snake_case key, with the same key set as
 * ChargingStation. PointOfInterestConverter builds it only when the base "type" value parses to
 * the PointOfInterestType member named like this class, then fills it with Json.NET's Populate.
 * Nullable members stay null for missing or null keys, so null stands for "not reported" rather
 * than false or zero.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip.PointOfIntereset
{
    /// <summary>
    /// Differs from ChargingStation in PostalCode (string), FastfoodUrlImg (object, spelled with a
    /// lower-case f) and EmergencyInfo (object).
    /// </summary>
    public class TruckStop : PointOfInterest
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// long? here and in ChargingStation, while MotorwayStation keeps this key as object.
        /// </summary>
        [JsonProperty("parking_record_id")]
        public long? ParkingRecordId { get; set; }

        [JsonProperty("road_id")]
        public long? RoadId { get; set; }

        [JsonProperty("direction")]
        public long? Direction { get; set; }

        /// <summary>
        /// Double here, but decimal? in WebCam for the same key.
        /// </summary>
        [JsonProperty("km")]
        public double? Km { get; set; }

        [JsonProperty("direction_txt")]
        public string DirectionTxt { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        /// <summary>
        /// Object-typed members take any JSON value: primitives arrive as boxed .NET values and
        /// objects and arrays as JObject or JArray, so check the runtime type first.
        /// </summary>
        [JsonProperty("highway_maintenance")]
        public object HighwayMaintenance { get; set; }

        [JsonProperty("parking_spaces_car")]
        public long? ParkingSpacesCar { get; set; }

        [JsonProperty("parking_spaces_truck")]
        public long? ParkingSpacesTruck { get; set; }

        [JsonProperty("parking_image")]
        public object ParkingImage { get; set; }

        [JsonProperty("longitude")]
        public double? Longitude { get; set; }

        [JsonProperty("latitude")]
        public double? Latitude { get; set; }

        [JsonProperty("type2")]
        public string Type2 { get; set; }

        [JsonProperty("general_status")]
        public string GeneralStatus { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        /// <summary>
        /// String here, but object in the other station models.
        /// </summary>
        [JsonProperty("postal_code")]
        public string PostalCode { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        /// <summary>
        /// A JSON boolean sets true or false; a missing key leaves null, unlike MotorwayStation's
        /// plain bool.
        /// </summary>
        [JsonProperty("electric")]
        public bool? Electric { get; set; }

        /// <summary>
        /// Whole-number values; absent keys leave null rather than zero.
        /// </summary>
        [JsonProperty("electric50_kw")]
        public long? Electric50Kw { get; set; }

        [JsonProperty("electric_above50_kw")]
        public long? ElectricAbove50Kw { get; set; }

        [JsonProperty("electric_comment")]
        public string ElectricComment { get; set; }

        [JsonProperty("gasoline_status")]
        public bool? GasolineStatus { get; set; }

        [JsonProperty("gasoline_name")]
        public string GasolineName { get; set; }

        [JsonProperty("gasoline_hours")]
        public string GasolineHours { get; set; }

        [JsonProperty("gasoline_url_img")]
        public string GasolineUrlImg { get; set; }

        [JsonProperty("food_status")]
        public bool? FoodStatus { get; set; }

        [JsonProperty("food_name")]
        public string FoodName { get; set; }

        [JsonProperty("food_hours")]
        public string FoodHours { get; set; }

        [JsonProperty("food_url_img")]
        public string FoodUrlImg { get; set; }

        [JsonProperty("fastfood_status")]
        public bool? FastFoodStatus { get; set; }

        [JsonProperty("fastfood_name")]
        public string FastFoodName { get; set; }

        [JsonProperty("fastfood_hours")]
        public object FastFoodHours { get; set; }

        /// <summary>
        /// Object-typed, so a URL string arrives boxed and needs a cast before use as text.
        /// </summary>
        [JsonProperty("fastfood_url_img")]
        public object FastfoodUrlImg { get; set; }

        /// <summary>
        /// Object rather than the bool? used by most other *_status keys.
        /// </summary>
        [JsonProperty("shop_status")]
        public object ShopStatus { get; set; }

        [JsonProperty("shop_name")]
        public string ShopName { get; set; }

        /// <summary>
        /// Object here, string in MotorwayStation.
        /// </summary>
        [JsonProperty("shop_hours")]
        public object ShopHours { get; set; }

        [JsonProperty("shop_url_img")]
        public string ShopUrlImg { get; set; }

        [JsonProperty("hotel_status")]
        public bool? HotelStatus { get; set; }

        [JsonProperty("hotel_name")]
        public string HotelName { get; set; }

        [JsonProperty("hotel_hours")]
        public object HotelHours { get; set; }

        [JsonProperty("playground")]
        public bool? Playground { get; set; }

        [JsonProperty("atm")]
        public bool? Atm { get; set; }

        [JsonProperty("handicap_accessible")]
        public bool? HandicapAccessible { get; set; }

        [JsonProperty("shower")]
        public bool? Shower { get; set; }

        [JsonProperty("toilet")]
        public bool? Toilet { get; set; }

        [JsonProperty("internetterminal")]
        public bool? InternetTerminal { get; set; }

        [JsonProperty("coach_friendly")]
        public bool? CoachFriendly { get; set; }

        [JsonProperty("wifi")]
        public bool? Wifi { get; set; }

        [JsonProperty("defibrillator")]
        public bool? Defibrillator { get; set; }

        [JsonProperty("webcams")]
        public string Webcams { get; set; }

        [JsonProperty("source")]
        public string Source { get; set; }

        /// <summary>
        /// Object here, string in ChargingStation.
        /// </summary>
        [JsonProperty("emergency_info")]
        public object EmergencyInfo { get; set; }
    }
}
