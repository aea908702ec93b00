/*
 * Copies parking-area records between the app model and the entity in both directions, one
 * property at a time. Names match except for the keys: the model's Id is the entity's ServiceId,
 * and the model's DatabaseId is the entity's Id. Both methods list the same set of properties, so
 * a model → entity → model round trip keeps each listed value, and any property not listed is
 * dropped. Unlike the server converters, no value is defaulted: nullable fields stay null.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    public static class ParkingInfoExtension
    {
        /// <summary>
        /// Returns null for null input.
        /// </summary>
        public static ParkingInfoEntity ToEntity(this ParkingInfoModel model)
        {
            if (model == null)
            {
                return null;
            }
            return new ParkingInfoEntity
            {
                Id = model.DatabaseId,
                ServiceId = model.Id,
                ParkingRecordId = model.ParkingRecordId,
                HighwayMaintenance = model.HighwayMaintenance,
                ParkingImage = model.ParkingImage,
                Country = model.Country,
                Toilet = model.Toilet,
                Source = model.Source,
                Address = model.Address,
                PostalCode = model.PostalCode,
                City = model.City,
                EmergencyInfo = model.EmergencyInfo,
                Latitude = model.Latitude,
                Longitude = model.Longitude,
                Km = model.Km,
                Direction = model.Direction,
                DirectionTxt = model.DirectionTxt,
                Road = model.Road,
                RoadExternalId = model.RoadExternalId,
                Type = model.Type,
                Name = model.Name,
                GeneralStatus = model.GeneralStatus,
                ParkingSpacesTruck = model.ParkingSpacesTruck,
                ParkingSpacesCar = model.ParkingSpacesCar,
                Electric = model.Electric,
                Electric50_Kw = model.Electric50_Kw,
                ElectricAbove50_Kw = model.ElectricAbove50_Kw,
                ElectricComment = model.ElectricComment,
                GasolineStatus = model.GasolineStatus,
                GasolineName = model.GasolineName,
                GasolineHours = model.GasolineHours,
                GasolineUrlImg = model.GasolineUrlImg,
                FoodStatus = model.FoodStatus,
                FoodName = model.FoodName,
                FoodHours = model.FoodHours,
                FoodUrlImg = model.FoodUrlImg,
                FastfoodStatus = model.FastfoodStatus,
                FastfoodName = model.FastfoodName,
                FastfoodHours = model.FastfoodHours,
                FastfoodUrlImg = model.FastfoodUrlImg,
                ShopStatus = model.ShopStatus,
                ShopName = model.ShopName,
                ShopHours = model.ShopHours,
                ShopUrlImg = model.ShopUrlImg,
                HotelStatus = model.HotelStatus,
                HotelName = model.HotelName,
                HotelHours = model.HotelHours,
                Playground = model.Playground,
                Atm = model.Atm,
                HandicapAccessible = model.HandicapAccessible,
                Shower = model.Shower,
                Internetterminal = model.Internetterminal,
                CoachFriendly = model.CoachFriendly,
                Wifi = model.Wifi,
                Defibrillator = model.Defibrillator,
                Webcams = model.Webcams,
                ImageSource = model.ImageSource
            };
        }

        /// <summary>
        /// Returns null for null input and reverses ToEntity.
        /// </summary>
        public static ParkingInfoModel ToModel(this ParkingInfoEntity entity)
        {
            if (entity == null)
            {
                return null;
            }

            return new ParkingInfoModel
            {
                Id = entity.ServiceId,
                DatabaseId = entity.Id,
                ParkingRecordId = entity.ParkingRecordId,
                HighwayMaintenance = entity.HighwayMaintenance,
                ParkingImage = entity.ParkingImage,
                Country = entity.Country,
                Toilet = entity.Toilet,
                Source = entity.Source,
                Address = entity.Address,
                PostalCode = entity.PostalCode,
                City = entity.City,
                EmergencyInfo = entity.EmergencyInfo,
                Latitude = entity.Latitude,
                Longitude = entity.Longitude,
                Km = entity.Km,
                Direction = entity.Direction,
                DirectionTxt = entity.DirectionTxt,
                Road = entity.Road,
                RoadExternalId = entity.RoadExternalId,
                Type = entity.Type,
                Name = entity.Name,
                GeneralStatus = entity.GeneralStatus,
                ParkingSpacesTruck = entity.ParkingSpacesTruck,
                ParkingSpacesCar = entity.ParkingSpacesCar,
                Electric = entity.Electric,
                Electric50_Kw = entity.Electric50_Kw,
                ElectricAbove50_Kw = entity.ElectricAbove50_Kw,
                ElectricComment = entity.ElectricComment,
                GasolineStatus = entity.GasolineStatus,
                GasolineName = entity.GasolineName,
                GasolineHours = entity.GasolineHours,
                GasolineUrlImg = entity.GasolineUrlImg,
                FoodStatus = entity.FoodStatus,
                FoodName = entity.FoodName,
                FoodHours = entity.FoodHours,
                FoodUrlImg = entity.FoodUrlImg,
                FastfoodStatus = entity.FastfoodStatus,
                FastfoodName = entity.FastfoodName,
                FastfoodHours = entity.FastfoodHours,
                FastfoodUrlImg = entity.FastfoodUrlImg,
                ShopStatus = entity.ShopStatus,
                ShopName = entity.ShopName,
                ShopHours = entity.ShopHours,
                ShopUrlImg = entity.ShopUrlImg,
                HotelStatus = entity.HotelStatus,
                HotelName = entity.HotelName,
                HotelHours = entity.HotelHours,
                Playground = entity.Playground,
                Atm = entity.Atm,
                HandicapAccessible = entity.HandicapAccessible,
                Shower = entity.Shower,
                Internetterminal = entity.Internetterminal,
                CoachFriendly = entity.CoachFriendly,
                Wifi = entity.Wifi,
                Defibrillator = entity.Defibrillator,
                Webcams = entity.Webcams,
                ImageSource = entity.ImageSource
            };
        }
    }
}
