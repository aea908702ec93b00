using System.Linq;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Helpers
{
    /// <summary>
    /// Summary texts of a route notification, as the notification card shows them.
    /// </summary>
    public static class RouteNotificationModelHelper
    {
        /// <summary>
        /// "Full day", or the window as "h:mm - h:mm".
        /// </summary>
        public static string GetTimeDescription(RouteNotificationModel notification)
        {
            return notification.TimeFullDay
                ? TranslationHelper.GetResource(TranslationKeys.RouteFullTime)
                : $"{notification.TimeFrom:h\\:mm} - {notification.TimeTo:h\\:mm}";
        }

        /// <summary>
        /// A named range of days as "first to last", any other set as the short day names.
        /// </summary>
        public static string GetDaysDescription(RouteNotificationModel notification)
        {
            var to = TranslationHelper.GetResource(TranslationKeys.RouteTo);
            switch (notification.Days)
            {
                case RouteDays.FullWeek:
                    return $"{TranslationHelper.GetResource("RouteMonday")} {to} {TranslationHelper.GetResource("RouteSunday")}";
                case RouteDays.Weekdays:
                    return $"{TranslationHelper.GetResource("RouteMonday")} {to} {TranslationHelper.GetResource("RouteFriday")}";
                case RouteDays.MondayToThursday:
                    return $"{TranslationHelper.GetResource("RouteMonday")} {to} {TranslationHelper.GetResource("RouteThursday")}";
                case RouteDays.FridayToSunday:
                    return $"{TranslationHelper.GetResource("RouteFriday")} {to} {TranslationHelper.GetResource("RouteSunday")}";
                case RouteDays.Weekend:
                    return $"{TranslationHelper.GetResource("RouteSaturday")} {to} {TranslationHelper.GetResource("RouteSunday")}";
                default:
                    return string.Join(", ", EnumFlagsHelper.GetAssignedFlags(notification.Days)
                        .Select(CommonHelper.GetDescription).Where(x => x != null).Select(TranslationHelper.GetResource));
            }
        }
    }
}
