/*
 * Converts between the app's RouteNotificationModel and the backend push definition types in both
 * directions. There are two shapes. Route notifications carry origin and destination coordinates
 * plus a list of GIP link ids. Highway notifications carry junction coordinates, a road id, a
 * direction and a kilometer range. The outbound builders validate the push id and platform, then
 * mark each definition active with priority 2 and an expiry 90 days after the current UTC time.
 * The inbound converters share ParseDays and ParseTime to rebuild the weekday flags and the time
 * window, and missing or unreadable values fall back to zero or defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    public static class PushNotificationsExtension
    {
        /// <summary>
        /// A null model returns null before the argument checks run, so a null model with an empty
        /// pushId does not throw. A pushId or platform that is empty or only whitespace throws
        /// ArgumentNullException, not just a null one.
        /// </summary>
        public static HighwayPushDefinition ToHighwayPushDefinition(this RouteNotificationModel routeNotificationModel, string pushId, string platform)
        {
            if (routeNotificationModel == null)
            {
                return null;
            }

            if (string.IsNullOrWhiteSpace(pushId))
            {
                throw new ArgumentNullException(nameof(pushId));
            }

            if (string.IsNullOrWhiteSpace(platform))
            {
                throw new ArgumentNullException(nameof(platform));
            }

            // Each weekday flag set in Days becomes true, so RouteDays.None gives seven false
            // days. A RouteNotificationId of 0 is sent as a null DefinitionId, and any other id,
            // such as 17, is sent as 17. The reverse converters map null back to 0. The model's
            // DestinationTo and DestinationFrom coordinates fill the junction destination and
            // origin fields, and RouteExternalId becomes RouteId.
            return new HighwayPushDefinition
            {
                PushId = pushId,
                Platform = platform,
                Active = true,
                Priority = 2,
                ExpirationDate = (DateTime.UtcNow + TimeSpan.FromDays(90)).ToBackendFormat(),
                DayMon = routeNotificationModel.Days.HasFlag(RouteDays.Monday),
                DayTue = routeNotificationModel.Days.HasFlag(RouteDays.Tuesday),
                DayWed = routeNotificationModel.Days.HasFlag(RouteDays.Wednesday),
                DayThu = routeNotificationModel.Days.HasFlag(RouteDays.Thursday),
                DayFri = routeNotificationModel.Days.HasFlag(RouteDays.Friday),
                DaySat = routeNotificationModel.Days.HasFlag(RouteDays.Saturday),
                DaySun = routeNotificationModel.Days.HasFlag(RouteDays.Sunday),
                DefinitionId = routeNotificationModel.RouteNotificationId == 0 ? (int?)null : routeNotificationModel.RouteNotificationId,
                PushTimeFrom = routeNotificationModel.TimeFrom.ToString(),
                PushTimeTo = routeNotificationModel.TimeTo.ToString(),
                JunctionDestinationLatitude = routeNotificationModel.DestinationToLatitude,
                JunctionDestinationLongitude = routeNotificationModel.DestinationToLongitude,
                JunctionOriginLatitude = routeNotificationModel.DestinationFromLatitude,
                JunctionOriginLongitude = routeNotificationModel.DestinationFromLongitude,
                RoadId = routeNotificationModel.RoadId,
                Direction = routeNotificationModel.Direction,
                KilometerFrom = routeNotificationModel.KilometerFrom,
                KilometerTo = routeNotificationModel.KilometerTo,
                RouteId = routeNotificationModel.RouteExternalId
            };
        }

        /// <summary>
        /// Uses the same validation and fixed values as the highway builder, but fills route
        /// coordinates and the GIP link list instead of the road, direction and kilometer fields.
        /// </summary>
        public static PushDefinition ToPushDefinition(this RouteNotificationModel routeNotificationModel, string pushId, string platform)
        {
            if (routeNotificationModel == null)
            {
                return null;
            }

            if (string.IsNullOrWhiteSpace(pushId))
            {
                throw new ArgumentNullException(nameof(pushId));
            }

            if (string.IsNullOrWhiteSpace(platform))
            {
                throw new ArgumentNullException(nameof(platform));
            }

            // RelevantGipLinks receives the model's RouteGipLinkIds list directly, whereas the
            // inbound converters split a pipe-separated GipLinkList.
            return new PushDefinition
            {
                PushId = pushId,
                Platform = platform,
                Active = true,
                Priority = 2,
                ExpirationDate = (DateTime.UtcNow + TimeSpan.FromDays(90)).ToBackendFormat(),
                DayMon = routeNotificationModel.Days.HasFlag(RouteDays.Monday),
                DayTue = routeNotificationModel.Days.HasFlag(RouteDays.Tuesday),
                DayWed = routeNotificationModel.Days.HasFlag(RouteDays.Wednesday),
                DayThu = routeNotificationModel.Days.HasFlag(RouteDays.Thursday),
                DayFri = routeNotificationModel.Days.HasFlag(RouteDays.Friday),
                DaySat = routeNotificationModel.Days.HasFlag(RouteDays.Saturday),
                DaySun = routeNotificationModel.Days.HasFlag(RouteDays.Sunday),
                DefinitionId = routeNotificationModel.RouteNotificationId == 0 ? (int?)null : routeNotificationModel.RouteNotificationId,
                PushTimeFrom = routeNotificationModel.TimeFrom.ToString(),
                PushTimeTo = routeNotificationModel.TimeTo.ToString(),
                RouteDestinationLatitude = routeNotificationModel.DestinationToLatitude,
                RouteDestinationLongitude = routeNotificationModel.DestinationToLongitude,
                RouteOriginLatitude = routeNotificationModel.DestinationFromLatitude,
                RouteOriginLongitude = routeNotificationModel.DestinationFromLongitude,
                RelevantGipLinks = routeNotificationModel.RouteGipLinkIds,
                RouteId = routeNotificationModel.RouteExternalId
            };
        }

        /// <summary>
        /// Copies a read model onto a PushDefinition without changing any values, except that the
        /// pipe-separated GipLinkList is split into a list.
        /// </summary>
        public static PushDefinition ToPushDefinition(this PushDefinitionRead pushDefinitionRead)
        {
            if (pushDefinitionRead == null)
            {
                return null;
            }

            // GipLinkList "a|b|c" becomes ["a", "b", "c"], and a null list becomes an empty list
            // rather than null. Unlike the builders above, Active, Priority and ExpirationDate
            // keep whatever the backend returned.
            return new PushDefinition
            {
                Active = pushDefinitionRead.Active,
                DayFri = pushDefinitionRead.DayFri,
                DayMon = pushDefinitionRead.DayMon,
                DaySat = pushDefinitionRead.DaySat,
                DaySun = pushDefinitionRead.DaySun,
                DayThu = pushDefinitionRead.DayThu,
                DayTue = pushDefinitionRead.DayTue,
                DayWed = pushDefinitionRead.DayWed,
                DefinitionId = pushDefinitionRead.DefinitionId,
                Description = pushDefinitionRead.Description,
                ExpirationDate = pushDefinitionRead.ExpirationDate,
                Platform = pushDefinitionRead.Platform,
                Priority = pushDefinitionRead.Priority,
                PushId = pushDefinitionRead.PushId,
                PushTimeFrom = pushDefinitionRead.PushTimeFrom,
                PushTimeTo = pushDefinitionRead.PushTimeTo,
                RouteDestinationLatitude = pushDefinitionRead.RouteDestinationLatitude,
                RouteDestinationLongitude = pushDefinitionRead.RouteDestinationLongitude,
                RouteOriginLatitude = pushDefinitionRead.RouteOriginLatitude,
                RouteOriginLongitude = pushDefinitionRead.RouteOriginLongitude,
                RelevantGipLinks = pushDefinitionRead.GipLinkList == null
                    ? new List<string>()
                    : pushDefinitionRead.GipLinkList.Split("|").ToList(),
                RouteId = pushDefinitionRead.RouteId
            };
        }

        /// <summary>
        /// pushDefinition is used without a null check, so a null read model throws
        /// NullReferenceException. Unparsable times fall back to zero through ParseTime.
        /// </summary>
        public static RouteNotificationModel ToRouteNotificaitonModel(this PushDefinitionRead pushDefinition)
        {
            var timeFrom = ParseTime(pushDefinition.PushTimeFrom);
            var timeTo = ParseTime(pushDefinition.PushTimeTo);
            var days = ParseDays(pushDefinition);

            // Null ids and coordinates become 0 via GetValueOrDefault, so a null DefinitionId
            // reads back as 0, which the outbound builders turn into null again.
            // IsHighwayNotification is false, and Direction, RoadId and the kilometer fields are
            // left unset.
            return new RouteNotificationModel
            {
                RouteNotificationId = pushDefinition.DefinitionId.GetValueOrDefault(),
                TimeFrom = timeFrom,
                TimeTo = timeTo,
                Days = days,
                DestinationFromLatitude = pushDefinition.RouteOriginLatitude.GetValueOrDefault(),
                DestinationFromLongitude = pushDefinition.RouteOriginLongitude.GetValueOrDefault(),
                DestinationToLatitude = pushDefinition.RouteDestinationLatitude.GetValueOrDefault(),
                DestinationToLongitude = pushDefinition.RouteDestinationLongitude.GetValueOrDefault(),
                IsHighwayNotification = false,
                RouteGipLinkIds = pushDefinition.GipLinkList == null
                    ? new List<string>()
                    : pushDefinition.GipLinkList.Split("|").ToList()
            };
        }

        /// <summary>
        /// The highway counterpart of the route converter: it reads junction coordinates instead of
        /// route coordinates and leaves RouteGipLinkIds unset.
        /// </summary>
        public static RouteNotificationModel ToRouteNotificaitonModel(this HighwayPushDefinition pushDefinition)
        {
            var timeFrom = ParseTime(pushDefinition.PushTimeFrom);
            var timeTo = ParseTime(pushDefinition.PushTimeTo);
            var days = ParseDays(pushDefinition);

            // A missing Direction becomes -1, while a missing RoadId becomes 0. The kilometer
            // values are copied without a default. This is the only place in the file that sets
            // IsHighwayNotification to true.
            return new RouteNotificationModel
            {
                RouteNotificationId = pushDefinition.DefinitionId.GetValueOrDefault(),
                TimeFrom = timeFrom,
                TimeTo = timeTo,
                Days = days,
                DestinationFromLatitude = pushDefinition.JunctionOriginLatitude.GetValueOrDefault(),
                DestinationFromLongitude = pushDefinition.JunctionOriginLongitude.GetValueOrDefault(),
                DestinationToLatitude = pushDefinition.JunctionDestinationLatitude.GetValueOrDefault(),
                DestinationToLongitude = pushDefinition.JunctionDestinationLongitude.GetValueOrDefault(),
                Direction = pushDefinition.Direction ?? -1,
                RoadId = pushDefinition.RoadId.GetValueOrDefault(),
                KilometerFrom = pushDefinition.KilometerFrom,
                KilometerTo = pushDefinition.KilometerTo,
                IsHighwayNotification = true
            };
        }

        /// <summary>
        /// Takes the shared base type so both read models can use it. Starting from None, each true
        /// day flag passes its RouteDays value through And. With only DayMon and DayFri true, the
        /// result is None.And(Monday).And(Friday); with no day set, it stays None.
        /// </summary>
        private static RouteDays ParseDays(BasePushDefinition pushDefinition)
        {
            var days = RouteDays.None;
            if (pushDefinition.DayMon)
            {
                days = days.And(RouteDays.Monday);
            }

            if (pushDefinition.DayTue)
            {
                days = days.And(RouteDays.Tuesday);
            }

            if (pushDefinition.DayWed)
            {
                days = days.And(RouteDays.Wednesday);
            }

            if (pushDefinition.DayThu)
            {
                days = days.And(RouteDays.Thursday);
            }

            if (pushDefinition.DayFri)
            {
                days = days.And(RouteDays.Friday);
            }

            if (pushDefinition.DaySat)
            {
                days = days.And(RouteDays.Saturday);
            }

            if (pushDefinition.DaySun)
            {
                days = days.And(RouteDays.Sunday);
            }

            return days;
        }

        /// <summary>
        /// "07:30" and "07:30:00" both give 7 h 30 min. Null or text such as "abc" falls back to
        /// TimeSpan.Zero instead of throwing.
        /// </summary>
        private static TimeSpan ParseTime(string timeString)
        {
            if (!TimeSpan.TryParse(timeString, out var time))
            {
                time = TimeSpan.Zero;
            }
            return time;
        }
    }
}
