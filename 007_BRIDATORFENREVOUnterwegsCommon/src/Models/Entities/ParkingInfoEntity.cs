/*
 * Stores a rest area for the ParkingInfos table: address, road and kilometre, coordinates, parking
 * counts, service blocks for fuel, food, fast food, shop and hotel, and amenity flags. Amenity
 * flags and counts are nullable, so an absent value stays apart from false or zero. Km, Latitude
 * and Longitude are plain doubles and default to 0 when unset.
 */
using System.ComponentModel.DataAnnotations.Schema;
using BRIDATOR.FENREVO.CommonLibraries.Database.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities
{
    /// <summary>
    /// Rest area record; each service has bridator own name, hours, status and image fields.
    /// </summary>
    [Table("ParkingInfos")]
    public class ParkingInfoEntity : BaseEntity
    {
        public string Address { get; set; }

        public bool? Atm { get; set; }

        public string City { get; set; }

        public bool? CoachFriendly { get; set; }

        public string Country { get; set; }

        public bool? Defibrillator { get; set; }

        /// <summary>
        /// Direction is a nullable long with DirectionTxt as a separate text field; the two are set
        /// independently.
        /// </summary>
        public long? Direction { get; set; }

        public string DirectionTxt { get; set; }

        public bool? Electric { get; set; }

        /// <summary>
        /// Two nullable long values named for 50 kW and above 50 kW, with ElectricComment holding
        /// free text beside them.
        /// </summary>
        public long? Electric50_Kw { get; set; }

        public long? ElectricAbove50_Kw { get; set; }

        public string ElectricComment { get; set; }

        public string EmergencyInfo { get; set; }

        public string FastfoodHours { get; set; }

        public string FastfoodName { get; set; }

        /// <summary>
        /// Each service status is a nullable bool, while GeneralStatus below is a string.
        /// </summary>
        public bool? FastfoodStatus { get; set; }

        public string FastfoodUrlImg { get; set; }

        public string FoodHours { get; set; }

        public string FoodName { get; set; }

        public bool? FoodStatus { get; set; }

        public string FoodUrlImg { get; set; }

        public string GasolineHours { get; set; }

        public string GasolineName { get; set; }

        public bool? GasolineStatus { get; set; }

        public string GasolineUrlImg { get; set; }

        public string GeneralStatus { get; set; }

        public bool? HandicapAccessible { get; set; }

        public string HighwayMaintenance { get; set; }

        public string HotelHours { get; set; }

        public string HotelName { get; set; }

        public bool? HotelStatus { get; set; }

        /// <summary>
        /// ImageSource and ParkingImage are two independent image fields, and each service block
        /// has its own image or hours strings as well.
        /// </summary>
        public string ImageSource { get; set; }

        public bool? Internetterminal { get; set; }

        public double Km { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public string Name { get; set; }

        public string ParkingImage { get; set; }

        public string ParkingRecordId { get; set; }

        /// <summary>
        /// Car and truck space counts are nullable longs, so null and 0 stay distinct.
        /// </summary>
        public long? ParkingSpacesCar { get; set; }

        public long? ParkingSpacesTruck { get; set; }

        public bool? Playground { get; set; }

        public string PostalCode { get; set; }

        /// <summary>
        /// Road navigation paired with a nullable RoadExternalId, the same pairing used by the
        /// roadwork, junction and traffic message entities.
        /// </summary>
        public RoadModel Road { get; set; }

        public int? RoadExternalId { get; set; }

        public string ServiceId { get; set; }

        public string ShopHours { get; set; }

        public string ShopName { get; set; }

        public bool? ShopStatus { get; set; }

        public string ShopUrlImg { get; set; }

        public bool? Shower { get; set; }

        public string Source { get; set; }

        public bool? Toilet { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// Webcam references are kept in a single string.
        /// </summary>
        public string Webcams { get; set; }

        public bool? Wifi { get; set; }
    }
}
