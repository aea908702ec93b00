/*
 * Converts construction sites from the server shape to an entity, and from that entity to the app
 * model. On the way in, nullable numbers (direction, km marks, coordinates, speed limit) become 0
 * and the icon name is mapped to an image resource with a fallback, so the entity holds no null in
 * those fields. On the way out, the stored int becomes a RoadDirection again, the start point
 * becomes a map Position and the webcam string is split into an array. The usual path is server
 * object → ConvertToEntity → entity → ConvertToModel.
 */
using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;
using Xamarin.Forms.Maps;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    public static class ConstructionSiteExtension
    {
        /// <summary>
        /// Returns null for null input. A missing numeric value is stored as 0, so after this step
        /// a 0 in KmFrom or a coordinate cannot be told apart from a value that was absent; for
        /// example KmFrom null gives 0.
        /// </summary>
        public static ConstructionSiteEntity ConvertToEntity(this ConstructionSite constructionSite)
        {
            if (constructionSite == null)
            {
                return null;
            }
            return new ConstructionSiteEntity
            {
                BeginLocationText = constructionSite.BeginLocationText,
                Direction = (int)(constructionSite.Direction ?? 0),
                DirectionText = constructionSite.DirectionText,
                EndLocationText = constructionSite.EndLocationText,
                Icon = ImageHelper.GetMappedImage(constructionSite.Icon) ?? "BRIDATOR.FENREVO.Unterwegs.Common.Resources.TrafficSigns.SignAttention.svg",
                ImageMostAffectedSection = constructionSite.ImageMostAffectedSection,
                IsCounterDirectionAffected = constructionSite.IsCounterDirectionAffected,
                IsMovingRoadwork = constructionSite.IsMovingRoadwork,
                KmCenter = constructionSite.KmCenter ?? 0,
                KmCenterLatitude = constructionSite.KmCenterLatitude ?? 0,
                KmCenterLongitude = constructionSite.KmCenterLongitude ?? 0,
                KmFrom = constructionSite.KmFrom ?? 0,
                KmFromLatitude = constructionSite.KmFromLatitude ?? 0,
                KmFromLongitude = constructionSite.KmFromLongitude ?? 0,
                KmTo = constructionSite.KmTo ?? 0,
                KmToLatitude = constructionSite.KmToLatitude ?? 0,
                KmToLongitude = constructionSite.KmToLongitude ?? 0,
                PhaseEndTime = constructionSite.PhaseEndTime,
                PhaseStartTime = constructionSite.PhaseStartTime,
                RoadworkEndTime = constructionSite.RoadworkEndTime,
                RoadworkOnRamp = constructionSite.RoadworkOnRamp,
                RoadworkStartTime = constructionSite.RoadworkStartTime,
                RoadworkText = constructionSite.RoadworkText,
                RoadworkReason = constructionSite.RoadworkReason,
                SpeedLimit = constructionSite.SpeedLimit ?? 0,
                VideoUrl = constructionSite.VideoUrl,
                RoadExternalId = constructionSite.RoadId,
                WebcamIds = constructionSite.WebcamIds,
                RampText = constructionSite.RampText,
                RoadworkDurationText = constructionSite.RoadworkDurationText
            };
        }

        /// <summary>
        /// Returns null for null input. The start point is exposed as a Position, while the centre
        /// and end points stay as separate latitude and longitude numbers.
        /// </summary>
        public static ConstructionSiteModel ConvertToModel(this ConstructionSiteEntity constructionSite)
        {
            if (constructionSite == null)
            {
                return null;
            }
            return new ConstructionSiteModel
            {
                BeginLocationText = constructionSite.BeginLocationText,
                Direction = (RoadDirection)constructionSite.Direction,
                DirectionText = constructionSite.DirectionText,
                EndLocationText = constructionSite.EndLocationText,
                Icon = constructionSite.Icon,
                ImageMostAffectedSection = constructionSite.ImageMostAffectedSection,
                IsCounterDirectionAffected = constructionSite.IsCounterDirectionAffected,
                IsMovingRoadwork = constructionSite.IsMovingRoadwork,
                KmCenter = constructionSite.KmCenter,
                KmCenterLatitude = constructionSite.KmCenterLatitude,
                KmCenterLongitude = constructionSite.KmCenterLongitude,
                KmFrom = constructionSite.KmFrom,
                KmFromPosition = new Position(constructionSite.KmFromLatitude, constructionSite.KmFromLongitude),
                KmTo = constructionSite.KmTo,
                KmToLatitude = constructionSite.KmToLatitude,
                KmToLongitude = constructionSite.KmToLongitude,
                PhaseEndTime = constructionSite.PhaseEndTime,
                PhaseStartTime = constructionSite.PhaseStartTime,
                RoadworkEndTime = constructionSite.RoadworkEndTime,
                RoadworkOnRamp = constructionSite.RoadworkOnRamp,
                RoadworkStartTime = constructionSite.RoadworkStartTime,
                RoadworkText = constructionSite.RoadworkText,
                RoadworkReason = constructionSite.RoadworkReason,
                SpeedLimit = constructionSite.SpeedLimit,
                VideoUrl = constructionSite.VideoUrl,
                Road = constructionSite.Road,
                WebcamIds = string.IsNullOrWhiteSpace(constructionSite.WebcamIds) ? null : constructionSite.WebcamIds.Split('|'),
                RampText = constructionSite.RampText,
                RoadworkDurationText = constructionSite.RoadworkDurationText
            };
        }
    }
}
