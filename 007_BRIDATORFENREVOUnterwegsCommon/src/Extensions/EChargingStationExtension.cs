/*
 * Copies charging stations from the server shape to the entity and from the entity to the app
 * model, each time rebuilding the nested list of charging points. Server coordinates and point
 * capacities are nullable and become 0 in the entity, so the entity-to-model step copies plain
 * values. Each result gets a new, possibly empty list, so its ChargingPoints is not null even when
 * the source has no points.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    public static class EChargingStationExtension
    {
        /// <summary>
        /// Missing latitude, longitude and point capacity become 0 here.
        /// </summary>
        public static EChargingStationEntity ConvertToEntity(this EChargingStation eChargingStation)
        {
            var eChargingStationModel = new EChargingStationEntity
            {
                StationId = eChargingStation.StationId,
                Organization = eChargingStation.Organization,
                Label = eChargingStation.Label,
                Description = eChargingStation.Description,
                Zip = eChargingStation.Zip,
                City = eChargingStation.City,
                Street = eChargingStation.Street,
                Latitude = eChargingStation.Latitude ?? 0,
                Longitude = eChargingStation.Longitude ?? 0,
                Website = eChargingStation.Website,
                GreenEnergy = eChargingStation.GreenEnergy,
                FreeParking = eChargingStation.FreeParking,
                Telephone = eChargingStation.Telephone,
                OpeningHoursText = eChargingStation.OpeningHoursText,
                ChargingPoints = new List<ChargingPointEntity>()
            };

            // The ForEach extension from Xamarin.Forms.Internals visits the points in order, and
            // ?. skips the loop when Points is null; each point is copied into a new
            // ChargingPointEntity with a missing capacity stored as 0.
            eChargingStation.Points
                ?.ForEach(p => eChargingStationModel.ChargingPoints
                    .Add(new ChargingPointEntity
                    {
                        CapacityKwh = p.CapacityKwh ?? 0,
                        AuthenticationMode = p.AuthenticationMode,
                        ConnectorType = p.ConnectorType,
                        PoiId = p.PoiId,
                        PoiSource = p.PoiSource
                    }));
            return eChargingStationModel;
        }

        /// <summary>
        /// Reverses ConvertToEntity; values that were defaulted to 0 there come through as 0.
        /// </summary>
        public static EChargingStationModel ConvertToModel(this EChargingStationEntity eChargingStationEntity)
        {
            var eChargingStationModel = new EChargingStationModel
            {
                StationId = eChargingStationEntity.StationId,
                Organization = eChargingStationEntity.Organization,
                Label = eChargingStationEntity.Label,
                Description = eChargingStationEntity.Description,
                Zip = eChargingStationEntity.Zip,
                City = eChargingStationEntity.City,
                Street = eChargingStationEntity.Street,
                Latitude = eChargingStationEntity.Latitude,
                Longitude = eChargingStationEntity.Longitude,
                Website = eChargingStationEntity.Website,
                GreenEnergy = eChargingStationEntity.GreenEnergy,
                FreeParking = eChargingStationEntity.FreeParking,
                OpeningHoursText = eChargingStationEntity.OpeningHoursText,
                Telephone = eChargingStationEntity.Telephone,
                ChargingPoints = new List<ChargingPoint>()
            };

            // As in ConvertToEntity, a null ChargingPoints leaves the new list empty; otherwise
            // each point is copied in order.
            eChargingStationEntity.ChargingPoints
                ?.ForEach(p => eChargingStationModel.ChargingPoints
                    .Add(new ChargingPoint
                    {
                        CapacityKwh = p.CapacityKwh,
                        AuthenticationMode = p.AuthenticationMode,
                        ConnectorType = p.ConnectorType,
                        PoiId = p.PoiId,
                        PoiSource = p.PoiSource
                    }));

            return eChargingStationModel;
        }

    }
}
