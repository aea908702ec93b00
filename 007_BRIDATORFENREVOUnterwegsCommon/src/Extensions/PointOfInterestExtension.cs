/*
 * Turns backend point-of-interest entities into the app's ParkingInfoModel or WebCamModel.
 * ToParkingInfoModel reads the entity's Type enum, casts the entity to the matching concrete class
 * and calls one of three private Convert overloads. Any other type, or a null entity, yields null.
 * The overloads copy nearly the same fields but differ per source: only TruckStop fills
 * FastfoodUrlImg, ChargingStation sets no ParkingRecordId, and which fields pass through as-is or
 * go through ?.ToString() varies between them. ToWebCamModel skips the type check and calls
 * WebCamExtension.Convert directly.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip.PointOfIntereset;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using ChargingStation = BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip.PointOfIntereset.ChargingStation;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    public static class PointOfInterestExtension
    {
        /// <summary>
        /// Dispatches on the Type enum, not on the runtime class, so POIType in the result always
        /// matches the branch taken. Any type other than these three returns null.
        /// </summary>
        public static ParkingInfoModel ToParkingInfoModel(this PointOfInterest entity)
        {
            if (entity == null)
            {
                return null;
            }

            // The explicit casts rely on Type matching the runtime class. An entity whose Type
            // says ChargingStation but that belongs to another subclass throws
            // InvalidCastException instead of returning null.
            if (entity.Type == Enums.PointOfInterestType.ChargingStation)
            {
                return Convert((ChargingStation) entity);
            }
            if (entity.Type == Enums.PointOfInterestType.MotorwayStation)
            {
                return Convert((MotorwayStation) entity);
            }
            if (entity.Type == Enums.PointOfInterestType.TruckStop)
            {
                return Convert((TruckStop) entity);
            }
            else
            {
                return null;
            }
        }

        public static WebCamModel ToWebCamModel(this PointOfInterest entity)
        {
            if (entity == null)
            {
                return null;
            }

            // There is no Type check here, so any non-null entity that is not a WebCam makes the
            // cast throw InvalidCastException.
            return WebCamExtension.Convert((WebCam)entity);
        }

        /// <summary>
        /// Copies a charging station field by field. Unlike the other two overloads, it sets no
        /// ParkingRecordId and copies EmergencyInfo without conversion.
        /// </summary>
        private static ParkingInfoModel Convert(ChargingStation entity)
        {
            if (entity == null)
            {
                return null;
            }

            // Id arrives as a string: "123" becomes DatabaseId 123, while null or non-numeric text
            // such as "abc" becomes 0. Null coordinates and Km become 0 through ?? default, and
            // ?.ToString() keeps null fields null. ShopStatus uses as bool?, so a value that is
            // not a bool gives null instead of throwing. POIType holds the dispatch enum, while
            // Type holds the text of Type2.
            var result = new ParkingInfoModel
            {
                POIType = Enums.PointOfInterestType.ChargingStation,
                DatabaseId = long.TryParse(entity.Id, out long temp) ? temp : 0,
                HighwayMaintenance = entity.HighwayMaintenance?.ToString(),
                ParkingImage = entity.ParkingImage?.ToString(),
                Country = entity.Country,
                Toilet = entity.Toilet,
                Source = entity.Source,
                Address = entity.Address,
                PostalCode = entity.PostalCode?.ToString(),
                City = entity.City,
                EmergencyInfo = entity.EmergencyInfo,
                Latitude = entity.Latitude ?? default,
                Longitude = entity.Longitude ?? default,
                Km = entity.Km ?? default,
                Direction = entity.Direction,
                DirectionTxt = entity.DirectionTxt,
                Type = entity.Type2.ToString(),
                Name = entity.Name,
                GeneralStatus = entity.GeneralStatus,
                ParkingSpacesTruck = entity.ParkingSpacesTruck,
                ParkingSpacesCar = entity.ParkingSpacesCar,
                Electric = entity.Electric,
                ElectricComment = entity.ElectricComment,
                GasolineStatus = entity.GasolineStatus,
                GasolineName = entity.GasolineName,
                GasolineHours = entity.GasolineHours,
                GasolineUrlImg = entity.GasolineUrlImg,
                FoodStatus = entity.FoodStatus,
                FoodName = entity.FoodName,
                FoodHours = entity.FoodHours,
                FoodUrlImg = entity.FoodUrlImg,
                ShopStatus = entity.ShopStatus as bool?,
                ShopName = entity.ShopName,
                ShopHours = entity.ShopHours?.ToString(),
                ShopUrlImg = entity.ShopUrlImg,
                HotelStatus = entity.HotelStatus,
                HotelName = entity.HotelName,
                HotelHours = entity.HotelHours?.ToString(),
                Playground = entity.Playground,
                Atm = entity.Atm,
                HandicapAccessible = entity.HandicapAccessible,
                Shower = entity.Shower,
                CoachFriendly = entity.CoachFriendly,
                Wifi = entity.Wifi,
                Defibrillator = entity.Defibrillator,
                Webcams = entity.Webcams
            };

            return result;
        }

        /// <summary>
        /// Copies a truck stop. It is the only overload that fills FastfoodUrlImg, and it copies
        /// PostalCode as-is while the others convert it with ?.ToString().
        /// </summary>
        private static ParkingInfoModel Convert(TruckStop entity)
        {
            if (entity == null)
            {
                return null;
            }

            // Follows the same rules as the charging station mapping: an unparsable Id gives
            // DatabaseId 0, null coordinates and Km give 0, and ParkingRecordId and EmergencyInfo
            // become strings or stay null.
            var result = new ParkingInfoModel
            {
                POIType = Enums.PointOfInterestType.TruckStop,
                DatabaseId = long.TryParse(entity.Id, out long temp) ? temp : 0,
                ParkingRecordId = entity.ParkingRecordId?.ToString(),
                HighwayMaintenance = entity.HighwayMaintenance?.ToString(),
                ParkingImage = entity.ParkingImage?.ToString(),
                Country = entity.Country,
                Toilet = entity.Toilet,
                Source = entity.Source,
                Address = entity.Address,
                PostalCode = entity.PostalCode,
                City = entity.City,
                EmergencyInfo = entity.EmergencyInfo?.ToString(),
                Latitude = entity.Latitude ?? default,
                Longitude = entity.Longitude ?? default,
                Km = entity.Km ?? default,
                Direction = entity.Direction,
                DirectionTxt = entity.DirectionTxt,
                Type = entity.Type2.ToString(),
                Name = entity.Name,
                GeneralStatus = entity.GeneralStatus,
                ParkingSpacesTruck = entity.ParkingSpacesTruck,
                ParkingSpacesCar = entity.ParkingSpacesCar,
                Electric = entity.Electric,
                ElectricComment = entity.ElectricComment,
                GasolineStatus = entity.GasolineStatus,
                GasolineName = entity.GasolineName,
                GasolineHours = entity.GasolineHours,
                GasolineUrlImg = entity.GasolineUrlImg,
                FoodStatus = entity.FoodStatus,
                FoodName = entity.FoodName,
                FoodHours = entity.FoodHours,
                FoodUrlImg = entity.FoodUrlImg,
                FastfoodUrlImg = entity.FastfoodUrlImg?.ToString(),
                ShopStatus = entity.ShopStatus as bool?,
                ShopName = entity.ShopName,
                ShopHours = entity.ShopHours?.ToString(),
                ShopUrlImg = entity.ShopUrlImg,
                HotelStatus = entity.HotelStatus,
                HotelName = entity.HotelName,
                HotelHours = entity.HotelHours?.ToString(),
                Playground = entity.Playground,
                Atm = entity.Atm,
                HandicapAccessible = entity.HandicapAccessible,
                Shower = entity.Shower,
                CoachFriendly = entity.CoachFriendly,
                Wifi = entity.Wifi,
                Defibrillator = entity.Defibrillator,
                Webcams = entity.Webcams
            };

            return result;
        }

        /// <summary>
        /// Copies a motorway station. It matches the truck stop mapping except that it sets no
        /// FastfoodUrlImg, converts PostalCode with ?.ToString() and copies ShopHours as-is.
        /// </summary>
        private static ParkingInfoModel Convert(MotorwayStation entity)
        {
            if (entity == null)
            {
                return null;
            }

            // A missing latitude, longitude or Km is stored as 0 rather than left unset, so a
            // consumer cannot tell a missing position from 0,0.
            var result = new ParkingInfoModel
            {
                POIType = Enums.PointOfInterestType.MotorwayStation,
                DatabaseId = long.TryParse(entity.Id, out long temp) ? temp : 0,
                ParkingRecordId = entity.ParkingRecordId?.ToString(),
                HighwayMaintenance = entity.HighwayMaintenance?.ToString(),
                ParkingImage = entity.ParkingImage?.ToString(),
                Country = entity.Country,
                Toilet = entity.Toilet,
                Source = entity.Source,
                Address = entity.Address,
                PostalCode = entity.PostalCode?.ToString(),
                City = entity.City,
                EmergencyInfo = entity.EmergencyInfo?.ToString(),
                Latitude = entity.Latitude ?? default,
                Longitude = entity.Longitude ?? default,
                Km = entity.Km ?? default,
                Direction = entity.Direction,
                DirectionTxt = entity.DirectionTxt,
                Type = entity.Type2.ToString(),
                Name = entity.Name,
                GeneralStatus = entity.GeneralStatus,
                ParkingSpacesTruck = entity.ParkingSpacesTruck,
                ParkingSpacesCar = entity.ParkingSpacesCar,
                Electric = entity.Electric,
                ElectricComment = entity.ElectricComment,
                GasolineStatus = entity.GasolineStatus,
                GasolineName = entity.GasolineName,
                GasolineHours = entity.GasolineHours,
                GasolineUrlImg = entity.GasolineUrlImg,
                FoodStatus = entity.FoodStatus,
                FoodName = entity.FoodName,
                FoodHours = entity.FoodHours,
                FoodUrlImg = entity.FoodUrlImg,
                ShopStatus = entity.ShopStatus as bool?,
                ShopName = entity.ShopName,
                ShopHours = entity.ShopHours,
                ShopUrlImg = entity.ShopUrlImg,
                HotelStatus = entity.HotelStatus,
                HotelName = entity.HotelName,
                HotelHours = entity.HotelHours?.ToString(),
                Playground = entity.Playground,
                Atm = entity.Atm,
                HandicapAccessible = entity.HandicapAccessible,
                Shower = entity.Shower,
                CoachFriendly = entity.CoachFriendly,
                Wifi = entity.Wifi,
                Defibrillator = entity.Defibrillator,
                Webcams = entity.Webcams
            };

            return result;
        }
    }
}
