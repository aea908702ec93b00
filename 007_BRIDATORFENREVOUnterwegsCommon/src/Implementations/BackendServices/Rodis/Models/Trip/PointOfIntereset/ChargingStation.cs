/*
 * Holds the fields of one charging-station entry, read from JSON by snake_case key.
 * PointOfInterestConverter creates this class only when the base "type" value parses to the
 * PointOfInterestType member spelled like the class name, so renaming the class changes which
 * entries land here. Nullable members stay null when a key is missing or null, which keeps "not
 * reported" apart from false or zero.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip.PointOfIntereset
{
    /// <summary>
    /// TruckStop maps the same keys, but there PostalCode, FastfoodUrlImg and EmergencyInfo have
    /// other CLR types, so code shared across both must not assume one type per key.
    /// </summary>
    public class ChargingStation : PointOfInterest
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Typed long? here and in TruckStop, but object in MotorwayStation, for the same JSON key.
        /// </summary>
        [JsonProperty("parking_record_id")]
        public long? ParkingRecordId { get; set; }

        [JsonProperty("road_id")]
        public long? RoadId { get; set; }

        [JsonProperty("direction")]
        public long? Direction { get; set; }

        /// <summary>
        /// Double here, but WebCam reads the same key as decimal? under the name Kilometers.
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
        /// Members typed object receive whatever JSON arrives: a string, number or boolean becomes
        /// the matching boxed .NET value, an object or array becomes a JObject or JArray, and null
        /// stays null, so check the runtime type before use.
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
        /// Object here and in MotorwayStation, but string in TruckStop.
        /// </summary>
        [JsonProperty("postal_code")]
        public object PostalCode { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        /// <summary>
        /// Nullable here and in TruckStop, while MotorwayStation uses a plain bool for the same
        /// key.
        /// </summary>
        [JsonProperty("electric")]
        public bool? Electric { get; set; }

        /// <summary>
        /// Read as whole numbers; a key absent from the payload leaves null, not zero.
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

        [JsonProperty("fastfood_url_img")]
        public string FastFoodUrlImg { get; set; }

        /// <summary>
        /// Unlike most other *_status keys, which are bool?, this one is object, so a JSON true
        /// arrives as a boxed bool and needs a cast.
        /// </summary>
        [JsonProperty("shop_status")]
        public object ShopStatus { get; set; }

        [JsonProperty("shop_name")]
        public string ShopName { get; set; }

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
        /// String here, while MotorwayStation and TruckStop read the same key as object.
        /// </summary>
        [JsonProperty("emergency_info")]
        public string EmergencyInfo { get; set; }
    }
}
