/*
 * Converts junctions among the server Junction, the entity and the app model. From the server, a
 * missing direction becomes -1, missing km and coordinates become 0, and the string type code
 * becomes a JunctionType through ConvertType. Between model and entity, DatabaseId maps to the
 * entity Id and the Road object is carried over, with RoadExternalId derived from it on the way to
 * the entity.
 */
using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    public static class JunctionsExtention
    {
        public static JunctionEntity ToEntity(this JunctionModel model)
        {
            if (model == null)
            {
                return null;
            }
            return new JunctionEntity
            {
                Id = model.DatabaseId,
                Direction = model.Direction,
                Direction1RampOff = model.Direction1RampOff,
                Direction1RampOn = model.Direction1RampOn,
                Direction2RampOff = model.Direction2RampOff,
                Direction2RampOn = model.Direction2RampOn,
                Km = model.Km,
                Latitude = model.Latitude,
                Longitude = model.Longitude,
                Name = model.Name,
                Road = model.Road,
                RoadExternalId = model.Road?.ExternalId,
                Type = model.Type,
            };
        }

        /// <summary>
        /// Returns null for null input. No Id and no Road object are set; only the server RoadId is
        /// kept, as RoadExternalId.
        /// </summary>
        public static JunctionEntity ToEntity(this Junction junction)
        {
            if (junction == null)
            {
                return null;
            }
            var modelType = ConvertType(junction.Type);
            return new JunctionEntity
            {
                Direction = junction.Direction ?? -1,
                Direction1RampOff = junction.Direction1RampOff,
                Direction1RampOn = junction.Direction1RampOn,
                Direction2RampOff = junction.Direction2RampOff,
                Direction2RampOn = junction.Direction2RampOn,
                Km = junction.Km ?? 0,
                Latitude = junction.Latitude ?? 0,
                Longitude = junction.Longitude ?? 0,
                Name = junction.Name,
                Type = modelType,
                RoadExternalId = junction.RoadId
            };
        }

        /// <summary>
        /// Returns null for null input; RoadExternalId is not copied to the model, only the Road
        /// object.
        /// </summary>
        public static JunctionModel ToModel(this JunctionEntity entity)
        {
            if (entity == null)
            {
                return null;
            }
            return new JunctionModel
            {
                DatabaseId = entity.Id,
                Direction = entity.Direction,
                Direction1RampOff = entity.Direction1RampOff,
                Direction1RampOn = entity.Direction1RampOn,
                Direction2RampOff = entity.Direction2RampOff,
                Direction2RampOn = entity.Direction2RampOn,
                Km = entity.Km,
                Latitude = entity.Latitude,
                Longitude = entity.Longitude,
                Name = entity.Name,
                Road = entity.Road,
                Type = entity.Type
            };
        }

        /// <summary>
        /// Exact, case-sensitive match: "ASt" and "As" both give Junction, while null or any other
        /// code, including "ast", gives Undefined.
        /// </summary>
        private static JunctionType ConvertType(string type)
        {
            switch (type)
            {
                case "ASt": return JunctionType.Junction;
                case "HASt": return JunctionType.HalfJunction;
                case "sonstige": return JunctionType.Other;
                case "Kn": return JunctionType.Node;
                case "As": return JunctionType.Junction;
                case "FV": return JunctionType.DrivingConnection;
                default: return JunctionType.Undefined;
            }
        }
    }
}
