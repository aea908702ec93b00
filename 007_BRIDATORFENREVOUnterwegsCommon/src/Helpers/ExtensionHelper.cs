using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Helpers
{
    /// <summary>
    /// Extension methods on models and plain types.
    /// </summary>
    public static class ExtensionHelper
    {
        private const double CoordinateTolerance = 0.000001;

        /// <summary>
        /// The date as the backend expects it, e.g. "2024-05-01T13:45:00".
        /// </summary>
        public static string ToBackendFormat(this DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The text without markup tags and without repeated or surrounding white space.
        /// </summary>
        public static string CleanString(this string text)
        {
            if (text == null)
            {
                return null;
            }

            return Regex.Replace(Regex.Replace(text, "<[^>]*>", " "), @"\s+", " ").Trim();
        }

        /// <summary>
        /// The text cut to maxLength characters with "..." appended when it is longer.
        /// </summary>
        public static string TruncateAndAppendDots(this string text, int maxLength)
        {
            return text == null || text.Length <= maxLength ? text : text.Substring(0, maxLength) + "...";
        }

        /// <summary>
        /// True when the object is not a T.
        /// </summary>
        public static bool IsNot<T>(this object obj)
        {
            return !(obj is T);
        }

        /// <summary>
        /// Both sets of days.
        /// </summary>
        public static RouteDays And(this RouteDays days, RouteDays other)
        {
            return days | other;
        }

        /// <summary>
        /// The coordinates of the location.
        /// </summary>
        public static LocationCoordinates GetCoordinates(this LocationModel location)
        {
            return new LocationCoordinates { Latitude = location.Latitude, Longitude = location.Longitude };
        }

        /// <summary>
        /// Whether the definition belongs to the route between the two points.
        /// </summary>
        public static bool IsRouteMatched(this PushDefinitionRead definition, LocationCoordinates from, LocationCoordinates to)
        {
            return IsSame(definition.RouteOriginLatitude, definition.RouteOriginLongitude, from)
                   && IsSame(definition.RouteDestinationLatitude, definition.RouteDestinationLongitude, to);
        }

        /// <summary>
        /// Whether the highway definition belongs to the route between the two junctions.
        /// </summary>
        public static bool IsRouteMatched(this HighwayPushDefinition definition, LocationCoordinates from, LocationCoordinates to)
        {
            return IsSame(definition.JunctionOriginLatitude, definition.JunctionOriginLongitude, from)
                   && IsSame(definition.JunctionDestinationLatitude, definition.JunctionDestinationLongitude, to);
        }

        /// <summary>
        /// The cache entry of the trip between the two points.
        /// </summary>
        public static TripCacheModel ToCacheModel(this TripModel trip, TravelType travelType, LocationCoordinates from, LocationCoordinates to)
        {
            return new TripCacheModel
            {
                OriginLatitude = from.Latitude,
                OriginLongitude = from.Longitude,
                DestinationLatitude = to.Latitude,
                DestinationLongitude = to.Longitude,
                TravelType = travelType,
                TravelTime = trip.TravelTime,
                ExpectedDelay = trip.ExpectedDelay,
                NumberOfEvents = trip.NumberOfEvents,
                TrafficMessageIcon = trip.TrafficMessages?.FirstOrDefault()?.Icon
            };
        }

        /// <summary>
        /// Days and time of the notification as a short text, e.g. "Mo, Di 06:00 - 09:00".
        /// </summary>
        public static string GetPushDefinitionText(this RouteNotificationModel notification)
        {
            var days = string.Join(", ", EnumFlagsHelper.GetAssignedFlags(notification.Days)
                .Select(CommonHelper.GetDescription)
                .Where(d => d != null)
                .Select(TranslationHelper.GetResource));
            var time = notification.TimeFullDay
                ? TranslationHelper.GetResource(TranslationKeys.RouteFullTime)
                : $"{notification.TimeFrom:hh\\:mm} - {notification.TimeTo:hh\\:mm}";
            return $"{days} {time}".Trim();
        }

        private static bool IsSame(double? latitude, double? longitude, LocationCoordinates coordinates)
        {
            return latitude.HasValue && longitude.HasValue
                   && Math.Abs(latitude.Value - coordinates.Latitude) < CoordinateTolerance
                   && Math.Abs(longitude.Value - coordinates.Longitude) < CoordinateTolerance;
        }
    }
}
