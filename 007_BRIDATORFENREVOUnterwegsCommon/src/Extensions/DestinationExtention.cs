/*
 * Converts destinations among three shapes: the CiVi server Destination, the entity and the app
 * DestinationModel, and derives a display name and coordinates. Junction-type destinations draw
 * name and coordinates from their junction and produce no server object. Three identifiers travel
 * separately: Id is the app's own, ExternalId the server's and DatabaseId the entity key. ToEntity
 * fills a missing ExternalId with a new GUID, and ToModel from the server creates a fresh Id on
 * each call. Nested junctions go through JunctionsExtention's ToEntity and ToModel, which return
 * null for null.
 */
using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.CiVi.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    public static class DestinationExtention
    {
        /// <summary>
        /// A junction destination takes bridator name from the junction. Any other destination uses bridator
        /// own name, then bridator address, then "--".
        /// </summary>
        public static string GetDestinationName(this DestinationModel destination)
        {
            // Both conditions are needed: a junction-type destination whose Junction is null falls
            // through to its own name and address.
            if (destination.Type == DestinationType.Junction && destination.Junction != null)
            {
                return destination.Junction.Name ?? "--";
            }
            // Example: Name null and Address "Main St" gives "Main St"; both null gives "--".
            return destination.Name ?? destination.Address ?? "--";
        }

        /// <summary>
        /// A junction destination takes bridator coordinates from the junction. Any other destination
        /// uses bridator own LocationCoordinates.
        /// </summary>
        public static LocationCoordinates GetLocation(this DestinationModel destination)
        {
            // A junction-type destination without a Junction falls back to its own
            // LocationCoordinates.
            if (destination.Type == DestinationType.Junction && destination.Junction != null)
            {
                return new LocationCoordinates
                {
                    Latitude = destination.Junction.Latitude,
                    Longitude = destination.Junction.Longitude
                };
            }
            return destination.LocationCoordinates;
        }

        /// <summary>
        /// Returns null both for null input and for any junction destination, so only location-type
        /// destinations are turned into server objects.
        /// </summary>
        public static Destination ToCiViModel(this DestinationModel model)
        {
            if (model == null)
            {
                return null;
            }
            if (model.Type == DestinationType.Junction)
            {
                return null;
            }
            return new Destination()
            {
                Id = model.ExternalId,
                Name = model.Name ?? "Destination",
                Address = new AddressInfo()
                {
                    Id = model.LocationId,
                    Name = model.Address,
                    Latitude = model.LocationCoordinates.Latitude,
                    Longitude = model.LocationCoordinates.Longitude,
                },
                UsageTimestamp = model.UsageTimestamp.ToString("O"),
            };
        }

        /// <summary>
        /// Returns null for null input; Id, DestinationId and ExternalId keep the three identifiers
        /// apart.
        /// </summary>
        public static DestinationEntity ToEntity(this DestinationModel model)
        {
            if (model == null)
            {
                return null;
            }
            return new DestinationEntity
            {
                Name = model.Name,
                Id = model.DatabaseId,
                Address = model.Address,
                DestinationId = model.Id,
                ExternalId = model.ExternalId ?? Guid.NewGuid().ToString(),
                IconColor = model.IconColor,
                ImageSource = model.ImageSource,
                LocationId = model.LocationId,
                Latitude = model.LocationCoordinates.Latitude,
                Longitude = model.LocationCoordinates.Longitude,
                Junction = model.Junction.ToEntity(),
                Type = model.Type,
                UsageTimestamp = model.UsageTimestamp
            };
        }

        /// <summary>
        /// Returns null for null input. Each call makes a new Id, so two conversions of one server
        /// destination get different Ids and only ExternalId links them; Type is always Location
        /// and DatabaseId is left unset.
        /// </summary>
        public static DestinationModel ToModel(this Destination model)
        {
            if (model == null)
            {
                return null;
            }
            // Parsing uses the current culture; when it fails, UsageTimestamp becomes
            // default(DateTime) instead of throwing.
            var isDateValid = DateTime.TryParse(model.UsageTimestamp, out var date);
            return new DestinationModel
            {
                Id = Guid.NewGuid().ToString(),
                ExternalId = model.Id,
                Name = model.Name,
                LocationId = model.Address.Id,
                Address = model.Address.Name,
                LocationCoordinates = new LocationCoordinates
                {
                    Latitude = model.Address.Latitude ?? default,
                    Longitude = model.Address.Longitude ?? default,
                },
                Type = DestinationType.Location,
                UsageTimestamp = isDateValid
                    ? date
                    : default
            };
        }

        /// <summary>
        /// Returns null for null input and restores the split between DestinationId as Id and the
        /// entity Id as DatabaseId.
        /// </summary>
        public static DestinationModel ToModel(this DestinationEntity entity)
        {
            if (entity == null)
            {
                return null;
            }
            return new DestinationModel
            {
                Name = entity.Name,
                Address = entity.Address,
                Id = entity.DestinationId,
                DatabaseId = entity.Id,
                ExternalId = entity.ExternalId,
                IconColor = entity.IconColor,
                ImageSource = entity.ImageSource,
                LocationId = entity.LocationId,
                LocationCoordinates = new LocationCoordinates
                {
                    Latitude = entity.Latitude,
                    Longitude = entity.Longitude,
                },
                Junction = entity.Junction.ToModel(),
                Type = entity.Type,
                UsageTimestamp = entity.UsageTimestamp
            };
        }
    }
}
