using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.CiVi.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    /// <summary>
    /// Extension class for converting and mapping routes
    /// </summary>
    public static class RouteExtension
    {
        /// <summary>
        /// Converts the specied <see cref="RouteModel"/> to <see cref="Route"/>.
        /// </summary>
        /// <param name="model">The route model.</param>
        /// <returns><see cref="Route"/> from webservice containing the route.</returns>
        public static Route ConvertToCiViModel(this RouteModel model)
        {
            // A null model gives a null route, but a model whose start or finish destination is
            // null throws here.
            if (model == null)
            {
                return null;
            }

            return new Route
            {
                Id = model.ExternalId,
                Type = ConvertTravelType(model.TravelType),
                LocationStartId = model.DestinationFrom.ExternalId,
                LocationFinishId = model.DestinationTo.ExternalId
            };
        }
          
        /// <summary>
        /// Converts the specied <see cref="RouteModel"/> to <see cref="RouteEntity"/>.
        /// </summary>
        /// <param name="model">The route.</param>
        /// <returns>
        /// <see cref="RouteEntity" /> containing the route.
        /// </returns>
        public static RouteEntity ConvertToEntity(this RouteModel model)
        {
            // Null yields null; a null DestinationFrom or DestinationTo is passed on to ToEntity
            // unchecked.
            if (model == null)
            {
                return null;
            }

            // A route without an external id gets a fresh GUID string, so every stored route has a
            // non-null key; converting the same unsaved model twice gives two different ids.
            var route = new RouteEntity
            {
                Id = model.RouteId,
                ExternalId = model.ExternalId ?? Guid.NewGuid().ToString(),
                DestinationFrom = model.DestinationFrom.ToEntity(),
                DestinationTo = model.DestinationTo.ToEntity(),
                IsDataFromBackendAvailable = model.IsDataFromBackendAvailable,
                TravelType = (int)model.TravelType,
                OriginalCoordinatesJson = JsonConvert.SerializeObject(model.OriginalCoordinates),
            };

            // Null road sections leave the entity's collection untouched, while an empty list
            // replaces it with an empty one.
            var roadSections = model.RoadSections?.Select(rs => rs.ToEntity()).ToList();
            if (roadSections != null)
            {
                foreach (var roadSection in roadSections)
                {
                    // Setting the back reference lets Entity Framework Core link each section to
                    // this route when it is saved, even before the route has an id.
                    roadSection.Route = route;
                }

                route.RoadSections = roadSections;
            }

            return route;
        }

        /// <summary>
        /// Converts the specied <see cref="RouteEntity"/> to <see cref="RouteModel"/>.
        /// </summary>
        /// <param name="entity">The route entity.</param>
        /// <returns>
        /// <see cref="RouteModel" /> containing the route.
        /// </returns>
        public static RouteModel ConvertToModel(this RouteEntity entity)
        {
            // Null yields null; RoadSections must be loaded, because a null collection makes the
            // Select call throw.
            if (entity == null)
            {
                return null;
            }

            var route = RouteModel.Create(entity.ExternalId);
            route.RouteId = entity.Id;
            route.DestinationFrom = entity.DestinationFrom.ToModel();
            route.DestinationTo = entity.DestinationTo.ToModel();
            route.IsDataFromBackendAvailable = entity.IsDataFromBackendAvailable;
            // The stored integer is cast back unchecked, so a value outside the enum becomes an
            // unnamed TravelType.
            route.TravelType = (TravelType)entity.TravelType;
            route.RoadSections = entity.RoadSections.Select(rs => rs.ToModel()).ToList();
            // A missing coordinates column gives null rather than an empty list.
            route.OriginalCoordinates = entity.OriginalCoordinatesJson != null
                 ? JsonConvert.DeserializeObject<List<SimpleTypes.LocationCoordinates>>(entity.OriginalCoordinatesJson)
                 : null;

            return route;
        }

        /// <summary>
        /// Converts the specified <see cref="Route"/> to <see cref="RouteModel"/>.
        /// </summary>
        /// <param name="model">The route model.</param>
        /// <returns>
        /// <see cref="RouteModel" /> containing the route.
        /// </returns>
        public static RouteModel ConvertToModel(this Route model)
        {
            // Only the id and travel type come from the backend route; destinations and sections
            // stay unset.
            if (model == null)
            {
                return null;
            }

            var route = RouteModel.Create(model.Id);
            route.TravelType = ConvertTravelType(model.Type);

            return route;
        }

        /// <summary>
        /// Maps trip info to bridator record field by field, without a null check.
        /// </summary>
        public static RouteTripInfoEntity ToEntity(this RouteTripInfoModel model)
        {
            return new RouteTripInfoEntity
            {
                Id = model.DatabaseId,
                Minutes = model.Minutes,
                RouteExtrernalId = model.RouteExtrernalId,
                IsRouteDelayed = model.IsRouteDelayed,
                DelayMinutes = model.DelayMinutes,
                IsSameRoute = model.IsSameRoute
            };
        }
          
        /// <summary>
        /// Converts the specied <see cref="RouteModel"/> to string for logging.
        /// </summary>
        /// <param name="m">The route.</param>
        /// <returns><see cref="string"/> containing the route.</returns>
        public static string ToLogString(this RouteModel m)
            => $"'{m.RouteId} ({m.DestinationFrom?.GetDestinationName()}/{m.DestinationTo?.GetDestinationName()}/{m.TravelType}) [{m.Type}]'";

        /// <summary>
        /// Builds a short log text naming the alert and bridator route, for example "'7 (for route 3)'".
        /// </summary>
        public static string ToLogString(this RouteNotificationModel m)
            => $"'{m.RouteNotificationId} (for route {m.RouteId})'";

        /// <summary>
        /// Reverses ToEntity, keeping the database id so an update hits the same row.
        /// </summary>
        public static RouteTripInfoModel ToModel(this RouteTripInfoEntity entity)
        {
            return new RouteTripInfoModel
            {
                DatabaseId = entity.Id,
                Minutes = entity.Minutes,
                RouteExtrernalId = entity.RouteExtrernalId,
                IsRouteDelayed = entity.IsRouteDelayed,
                DelayMinutes = entity.DelayMinutes,
                IsSameRoute = entity.IsSameRoute,
            };
        }

        /// <summary>
        /// Converts the travel type string to <see cref="TravelType"/>
        /// </summary>
        /// <param name="type">type as string</param>
        /// <returns><see cref="TravelType"/></returns>
        private static TravelType ConvertTravelType(string type)
        {
            // Case and surrounding spaces are ignored, so " Car " maps to Car; a null type throws
            // here.
            type = type.ToLower().Trim();

            // Any unknown string, including an empty one, maps to Unknown rather than failing.
            return type switch
            {
                "car" => TravelType.Car,
                "bike" => TravelType.Bicycle,
                "publictransport" => TravelType.PublicTransport,
                _ => TravelType.Unknown
            };
        }

        /// <summary>
        /// Converts the <see cref="TravelType"/> to string
        /// </summary>
        /// <param name="type">type as <see cref="TravelType"/></param>
        /// <returns>type as string</returns>
        private static string ConvertTravelType(TravelType type) => type switch
        {
            TravelType.Car => "car",
            TravelType.PublicTransport => "publictransport",
            TravelType.Bicycle => "bike",
            _ => string.Empty,
        };
    }
}
