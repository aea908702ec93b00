/*
 * Describes one rest station as plain data for display: address and position, road, parking counts
 * for cars and trucks, amenity flags, electric charging, webcams and a set of on-site services.
 * Fastfood, food, gasoline, hotel and shop each follow the same pattern of name, hours and a
 * nullable status flag, with an image URL for all of them except the hotel. The class has no logic
 * and implements ILocationHolder through its Latitude and Longitude.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using System.Collections.Generic;
using System.ComponentModel;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models {

/// <summary>
/// Rest stations
/// </summary>
    [Description("Rest stations")]
    public class ParkingInfoModel : ILocationHolder {
        public string Address { get; set; }
        public bool? Atm { get; set; }
        public string City { get; set; }
        public bool? CoachFriendly { get; set; }
        public string Country { get; set; }
        /// <summary>
        /// Two identifiers are kept, DatabaseId as a long and Id as a string, and nothing here
        /// links them.
        /// </summary>
        public long DatabaseId { get; set; }
        public bool? Defibrillator { get; set; }
        /// <summary>
        /// A long? here, while ParkAndDriveModel uses int? for bridator Direction; convert explicitly
        /// when mapping between them.
        /// </summary>
        public long? Direction { get; set; }
        public string DirectionTxt { get; set; }
        public bool? Electric { get; set; }
        /// <summary>
        /// Charging is described by the Electric flag, the two nullable counts Electric50_Kw and
        /// ElectricAbove50_Kw, and the free-text ElectricComment.
        /// </summary>
        public long? Electric50_Kw { get; set; }
        public long? ElectricAbove50_Kw { get; set; }
        public string ElectricComment { get; set; }
        public string EmergencyInfo { get; set; }
        public string FastfoodHours { get; set; }
        public string FastfoodName { get; set; }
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
        /// <summary>
        /// GeneralStatus is free text, unlike the per-service bool? status flags.
        /// </summary>
        public string GeneralStatus { get; set; }
        public bool? HandicapAccessible { get; set; }
        public string HighwayMaintenance { get; set; }
        public string HotelHours { get; set; }
        public string HotelName { get; set; }
        public bool? HotelStatus { get; set; }
        public string Id { get; set; }
        public string ImageSource { get; set; }
        public bool? Internetterminal { get; set; }
        /// <summary>
        /// Km is a plain double here, so a missing kilometre reads as 0, while ParkAndDriveModel
        /// uses double?.
        /// </summary>
        public double Km { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Name { get; set; }
        public string ParkingImage { get; set; }
        public string ParkingRecordId { get; set; }
        public long? ParkingSpacesCar { get; set; }
        public long? ParkingSpacesTruck { get; set; }
        public bool? Playground { get; set; }
        public PointOfInterestType POIType { get; set; }
        public string PostalCode { get; set; }

        public RoadModel Road { get; set; }

        /// <summary>
        /// Road-ID to support internal-caching
        /// </summary>
        public int? RoadExternalId { get; set; }

        public string ShopHours { get; set; }
        public string ShopName { get; set; }
        public bool? ShopStatus { get; set; }
        public string ShopUrlImg { get; set; }
        public bool? Shower { get; set; }
        public string Source { get; set; }
        public bool? Toilet { get; set; }

        public TruckParkingInfoModel TruckParkingInfo { get; set; }

        public string Type { get; set; }
        /// <summary>
        /// Webcams are held twice, as the WebcamList sequence and as the Webcams string, and
        /// neither is derived from the other.
        /// </summary>
        public IEnumerable<WebCamModel> WebcamList { get; set; }

        public string Webcams { get; set; }
        public bool? Wifi { get; set; }
    }
}
