/*
 * Converts park-and-drive sites from the server shape to the entity and from the entity to the app
 * model, mostly by same-named copies. Road names shift on the way in: the server Road becomes
 * RoadAbbreviation and Roadname becomes RoadName. Coordinates may stay null in the entity and
 * become 0 in the model, and the model also receives the entity's Road object, which ToEntity does
 * not set.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    public static class ParkAndDriveExtension
    {
        /// <summary>
        /// Returns null for null input. Coordinates are copied as they come, so a missing position
        /// stays null in the entity.
        /// </summary>
        public static ParkAndDriveEntity ToEntity(this ParkAndDrive parkAndDrive)
        {
            if (parkAndDrive == null)
            {
                return null;
            }

            return new ParkAndDriveEntity
            {
                Abm = parkAndDrive.Abm,
                BetrieblicheErhaltung = parkAndDrive.BetrieblicheErhaltung,
                Category = parkAndDrive.Category,
                Checksum = parkAndDrive.Checksum,
                Country = parkAndDrive.Country,
                Direction = parkAndDrive.Direction,
                DirectionText = parkAndDrive.DirectionText,
                Fahrradabstellflaeche = parkAndDrive.Fahrradabstellflaeche,
                GesellschaftBetrieb = parkAndDrive.GesellschaftBetrieb,
                Haltestelle = parkAndDrive.Haltestelle,
                HaltestelleIdRoutenplaner = parkAndDrive.HaltestelleIdRoutenplaner,
                HandycapAccessible = parkAndDrive.HandycapAccessible,
                Internetterminal = parkAndDrive.Internetterminal,
                Km = parkAndDrive.Km,
                Latitude = parkAndDrive.Latitude,
                Longitude = parkAndDrive.Longitude,
                Name = parkAndDrive.Name,
                NumberParkingPlaces = parkAndDrive.NumberParkingPlaces,
                ParkId = parkAndDrive.ParkId,
                Region = parkAndDrive.Region,
                RoadAbbreviation = parkAndDrive.Road,
                RoadId = parkAndDrive.RoadId,
                RoadName = parkAndDrive.Roadname,
                Status = parkAndDrive.Status,
                StatusDetail = parkAndDrive.StatusDetail,
                UpdateTime = parkAndDrive.UpdateTime,
                Wlan = parkAndDrive.Wlan
            };
        }

        /// <summary>
        /// Returns null for null input.
        /// </summary>
        public static ParkAndDriveModel ToModel(this ParkAndDriveEntity parkAndDriveEntity)
        {
            if (parkAndDriveEntity == null)
            {
                return null;
            }
            return new ParkAndDriveModel
            {
                Abm = parkAndDriveEntity.Abm,
                BetrieblicheErhaltung = parkAndDriveEntity.BetrieblicheErhaltung,
                Category = parkAndDriveEntity.Category,
                Checksum = parkAndDriveEntity.Checksum,
                Country = parkAndDriveEntity.Country,
                Direction = parkAndDriveEntity.Direction,
                DirectionText = parkAndDriveEntity.DirectionText,
                Fahrradabstellflaeche = parkAndDriveEntity.Fahrradabstellflaeche,
                GesellschaftBetrieb = parkAndDriveEntity.GesellschaftBetrieb,
                Haltestelle = parkAndDriveEntity.Haltestelle,
                HaltestelleIdRoutenplaner = parkAndDriveEntity.HaltestelleIdRoutenplaner,
                HandycapAccessible = parkAndDriveEntity.HandycapAccessible,
                Internetterminal = parkAndDriveEntity.Internetterminal,
                Km = parkAndDriveEntity.Km,
                Latitude = parkAndDriveEntity.Latitude ?? 0,
                Longitude = parkAndDriveEntity.Longitude ?? 0,
                Name = parkAndDriveEntity.Name,
                NumberParkingPlaces = parkAndDriveEntity.NumberParkingPlaces,
                ParkId = parkAndDriveEntity.ParkId,
                Region = parkAndDriveEntity.Region,
                Road = parkAndDriveEntity.Road,
                RoadAbbreviation = parkAndDriveEntity.RoadAbbreviation,
                RoadId = parkAndDriveEntity.RoadId,
                RoadName = parkAndDriveEntity.RoadName,
                Status = parkAndDriveEntity.Status,
                StatusDetail = parkAndDriveEntity.StatusDetail,
                UpdateTime = parkAndDriveEntity.UpdateTime,
                Wlan = parkAndDriveEntity.Wlan
            };
        }
    }
}
