/*
 * Holds one parking or rest-area record as Newtonsoft.Json maps it from the backend's JSON, with
 * each property bound to a snake_case key through JsonProperty. Reference types and nullable value
 * types come out null when their key is missing or null, so callers must test each optional flag,
 * count or coordinate before using it. Updatetime is the only non-nullable value type, and so the
 * only field that always holds a value after deserialization.
 */
using Newtonsoft.Json;
using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models
{
    public class Parking {
      
        [JsonProperty("address")]
        public string Address { get; set; }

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
       /// The direction arrives twice, as a number here and as display text in DirectionTxt; these
       /// are separate keys, and nothing in this class keeps them in step.
       /// </summary>
       [JsonProperty("direction")]
        public long? Direction { get; set; }

       
       [JsonProperty("direction_txt")]
        public string DirectionTxt { get; set; }

        
       [JsonProperty("electric")]
        public bool? Electric { get; set; }

        
       /// <summary>
       /// Both electric values are nullable longs, so a missing key gives null rather than 0; read
       /// null as unknown.
       /// </summary>
       [JsonProperty("electric_50_kw")]
        public long? Electric50_Kw { get; set; }

     
       [JsonProperty("electric_above_50_kw")]
        public long? ElectricAbove50_Kw { get; set; }

        
       [JsonProperty("electric_comment")]
        public string ElectricComment { get; set; }

       
       [JsonProperty("emergency_info")]
        public string EmergencyInfo { get; set; }

        /// <summary>
        /// Fastfood, food, gasoline and shop each use four keys: hours and name as free text, a
        /// nullable status flag, and an image link as text. Hours are kept exactly as sent and are
        /// never parsed into times.
        /// </summary>
        [JsonProperty("fastfood_hours")]
        public string FastfoodHours { get; set; }

        [JsonProperty("fastfood_name")]
        public string FastfoodName { get; set; }

        /// <summary>
        /// Every status flag has three states: true, false, or null when the key is absent or null.
        /// </summary>
        [JsonProperty("fastfood_status")]
        public bool? FastfoodStatus { get; set; }

        [JsonProperty("fastfood_url_img")]
        public string FastfoodUrlImg { get; set; }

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


        [JsonProperty("highway_maintenance")]
        public string HighwayMaintenance { get; set; }


        /// <summary>
        /// Hotel has the same hours, name and status keys as the other services, but it has no
        /// image key.
        /// </summary>
        [JsonProperty("hotel_hours")]
        public string HotelHours { get; set; }


        [JsonProperty("hotel_name")]
        public string HotelName { get; set; }


        [JsonProperty("hotel_status")]
        public bool? HotelStatus { get; set; }


        [JsonProperty("id")]
        public string Id { get; set; }


        [JsonProperty("internetterminal")]
        public bool? Internetterminal { get; set; }


        [JsonProperty("km")]
        public double? Km { get; set; }


        [JsonProperty("latitude")]
        public double? Latitude { get; set; }


        [JsonProperty("longitude")]
        public double? Longitude { get; set; }


        [JsonProperty("name")]
        public string Name { get; set; }


        [JsonProperty("parking_image")]
        public string ParkingImage { get; set; }


        [JsonProperty("parking_record_id")]
        public string ParkingRecordId { get; set; }


        /// <summary>
        /// Car and truck spaces are separate nullable longs, and neither is derived from the other.
        /// </summary>
        [JsonProperty("parking_spaces_car")]
        public long? ParkingSpacesCar { get; set; }


        [JsonProperty("parking_spaces_truck")]
        public long? ParkingSpacesTruck { get; set; }


        [JsonProperty("playground")]
        public bool? Playground { get; set; }


        [JsonProperty("postal_code")]
        public string PostalCode { get; set; }


        /// <summary>
        /// RoadId is an int? while Direction and the space values are long?, so a road id beyond
        /// the Int32 range makes deserialization throw instead of being stored.
        /// </summary>
        [JsonProperty("road_id")]
        public int? RoadId { get; set; }


        [JsonProperty("shop_hours")]
        public string ShopHours { get; set; }


        [JsonProperty("shop_name")]
        public string ShopName { get; set; }


        [JsonProperty("shop_status")]
        public bool? ShopStatus { get; set; }


        [JsonProperty("shop_url_img")]
        public string ShopUrlImg { get; set; }


        [JsonProperty("shower")]
        public bool? Shower { get; set; }


        [JsonProperty("source")]
        public string Source { get; set; }


        [JsonProperty("source_txt")]
        public string SourceText { get; set; }


        [JsonProperty("toilet")]
        public bool? Toilet { get; set; }


        [JsonProperty("type")]
        public string Type { get; set; }


        /// <summary>
        /// Being a DateTimeOffset, this keeps the offset sent in the JSON. A missing key leaves it
        /// at default(DateTimeOffset), and an explicit JSON null cannot go into this non-nullable
        /// type, so Newtonsoft.Json throws.
        /// </summary>
        [JsonProperty("updatetime")]
        public DateTimeOffset Updatetime { get; set; }


        /// <summary>
        /// Webcams is one string; any splitting into separate entries is left to the caller.
        /// </summary>
        [JsonProperty("webcams")]
        public string Webcams { get; set; }


        [JsonProperty("wifi")]
        public bool? Wifi { get; set; }
    }
}
