/*
 * Converts traffic data from the backend into the app model and the stored entity. A backend Event
 * goes straight to a model. A backend Traffic message goes to an entity first, which
 * ConvertToModel later turns into a model. Icons are resolved through ImageHelper.GetMappedImage,
 * and when no mapping is found they fall back to the embedded attention-sign resource. The stored
 * direction code and the webcam id string are turned into a RoadDirection and an array only when a
 * model is built.
 */
using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Xamarin.Forms.Maps;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    /// <summary>
    /// Extension class for converting and mapping traffic messages
    /// </summary>
    public static class TrafficExtension
    {
        #region Methods

        /// <summary>
        /// Converts the specified message to a model.
        /// </summary>
        /// <param name="entity">The message.</param>
        /// <returns><see cref="TrafficModel"/> containing information about the traffic message.</returns>
        public static TrafficModel Convert(this Event entity)
        {
            // There is no null check on the event, so a null event throws.
            var message = new TrafficModel
            {
                TypeEvent = entity.MessageType,
                MessageTxt = entity.Description.CleanString(),
                EventTxt = entity.Name,
            };

            // Unmapped message types fall back to the generic attention sign, so the model always
            // has an icon.
            message.Icon = ImageHelper.GetMappedImage(entity.MessageType) ?? "BRIDATOR.FENREVO.Unterwegs.Common.Resources.TrafficSigns.SignAttention.svg";

            // When the event has no location, the position becomes (0, 0), and a missing latitude
            // or longitude alone becomes 0.
            message.KmFromPosition = new Position(entity.Location?.Latitude ?? 0, entity.Location?.Longitude ?? 0);

            return message;
        }

        /// <summary>
        /// Nullable numbers are stored as 0, and a null closure flag is stored as false. The icon
        /// is mapped only when the message has one, and otherwise the attention sign is used. In
        /// the event details, '#' becomes '-', so "A#B" is stored as "A-B". The backend RoadId is
        /// kept as RoadExternalId and the backend Id as MessageId.
        /// </summary>
        public static TrafficMessageEntity ConvertToEntity(this Traffic traffic)
        {
            if (traffic == null)
            {
                return null;
            }

            return new TrafficMessageEntity
            {
                AmId = traffic.AmId ?? default(int),
                AmVersion = traffic.AmVersion ?? default(int),
                Direction = traffic.Direction,
                DirectionTxt = traffic.DirectionTxt,
                DiversionTxt = traffic.DiversionTxt,
                EventAmId = traffic.EventAmId ?? default(int),
                EventTxt = traffic.EventTxt,
                Icon = (traffic.Icon != null ? ImageHelper.GetMappedImage(traffic.Icon) : null) ?? "BRIDATOR.FENREVO.Unterwegs.Common.Resources.TrafficSigns.SignAttention.svg",
                ImpactPrimaryTxt = traffic.ImpactPrimaryTxt,
                ImpactSecondaryTxt = traffic.ImpactSecondaryTxt,
                IsTotalClosure = traffic.IsTotalClosure == true,
                KmFrom = traffic.KmFrom ?? default(double),
                KmFromLatitude = traffic.KmFromLatitude ?? default(double),
                KmFromLongitude = traffic.KmFromLongitude ?? default(double),
                KmTo = traffic.KmTo ?? default(double),
                KmToLatitude = traffic.KmToLatitude ?? default(double),
                KmToLongitude = traffic.KmToLongitude ?? default(double),
                KmTxt = traffic.KmTxt,
                MessageTxt = traffic.MessageTxt?.CleanString(),
                PrognosisDuration = traffic.PrognosisDuration ?? default(int),
                RecommendationTxt = traffic.RecommendationTxt,
                ReroutingTxt = traffic.ReroutingTxt,
                TypeEvent = traffic.TypeEvent,
                TypeEventDetails = traffic.TypeEventDetails?.Replace("#", "-"),
                ValidityFrom = traffic.ValidityFrom,
                RoadExternalId = traffic.RoadId,
                WebcamIds = traffic.WebcamIds,
                UpdateTime = traffic.UpdateTime,
                Source = traffic.Source,
                TunnelClosureTxt = traffic.TunnelClosureTxt,
                MessageId = traffic.Id
            };
        }

        /// <summary>
        /// The start coordinates are combined into one map Position, while the end coordinates stay
        /// as separate values. Road is read from the entity's Road rather than from RoadExternalId.
        /// Webcam ids are split on '|', so "12|34" gives ["12", "34"], and a blank or null value
        /// gives null rather than an empty array.
        /// </summary>
        public static TrafficModel ConvertToModel(this TrafficMessageEntity traffic)
        {
            if (traffic == null)
            {
                return null;
            }

            return new TrafficModel
            {
                AmId = traffic.AmId,
                AmVersion = traffic.AmVersion,
                Direction = traffic.Direction.ToDirection(),
                DirectionTxt = traffic.DirectionTxt,
                DiversionTxt = traffic.DiversionTxt,
                EventAmId = traffic.EventAmId,
                EventTxt = traffic.EventTxt,
                Icon = traffic.Icon,
                ImpactPrimaryTxt = traffic.ImpactPrimaryTxt,
                ImpactSecondaryTxt = traffic.ImpactSecondaryTxt,
                IsTotalClosure = traffic.IsTotalClosure,
                KmFrom = traffic.KmFrom,
                KmFromPosition = new Position(traffic.KmFromLatitude, traffic.KmFromLongitude),
                KmTo = traffic.KmTo,
                KmToLatitude = traffic.KmToLatitude,
                KmToLongitude = traffic.KmToLongitude,
                KmTxt = traffic.KmTxt,
                MessageTxt = traffic.MessageTxt,
                PrognosisDuration = traffic.PrognosisDuration,
                RecommendationTxt = traffic.RecommendationTxt,
                ReroutingTxt = traffic.ReroutingTxt,
                TypeEvent = traffic.TypeEvent,
                TypeEventDetails = traffic.TypeEventDetails,
                ValidityFrom = traffic.ValidityFrom,
                Road = traffic.Road,
                WebcamIds = string.IsNullOrWhiteSpace(traffic.WebcamIds) ? null : traffic.WebcamIds.Split('|'),
                UpdateTime = traffic.UpdateTime,
                Source = traffic.Source,
                TunnelClosureTxt = traffic.TunnelClosureTxt,
                Id = traffic.MessageId
            };
        }

        /// <summary>
        /// The code "1" maps to Main and "2" maps to Counter. Any other value, including null or an
        /// empty string, falls to Both.
        /// </summary>
        private static RoadDirection ToDirection(this string directionTxt)
        {
            return directionTxt switch
            {
                "1" => RoadDirection.Main,
                "2" => RoadDirection.Counter,
                _ => RoadDirection.Both
            };
        }

        #endregion
    }
}
