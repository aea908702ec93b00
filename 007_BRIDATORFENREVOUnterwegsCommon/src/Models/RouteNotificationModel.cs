using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using System;
using System.Collections.Generic;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    /// <summary>
    /// One route notification with selected days and a daily time window.
    /// </summary>
    public class RouteNotificationModel
    {
        /// <summary>
        /// 23:59:59, the last whole second of a day; an end time of 24:00 would not match
        /// TimeFullDay.
        /// </summary>
        public static readonly TimeSpan EndOfDayTimeSpan = TimeSpan.FromHours(23).Add(TimeSpan.FromMinutes(59)).Add(TimeSpan.FromSeconds(59));

        /// <summary>
        /// Gibt an, welche Tage ausgewählt sind.
        /// </summary>
        public RouteDays Days { get; set; }

        /// <summary>
        /// Gibt an, ob die Tage "Benutzerdefiniert" sind.
        /// </summary>
        public bool DaysIsCustom
        {
            get
            {
                // Custom means any combination other than the five preset day sets; an empty
                // selection is custom too.
                return Days != RouteDays.FullWeek && Days != RouteDays.Weekdays && Days != RouteDays.MondayToThursday && Days != RouteDays.FridayToSunday && Days != RouteDays.Weekend;
            }
        }

        public double DestinationFromLatitude { get; set; }

        public double DestinationFromLongitude { get; set; }
        public double DestinationToLatitude { get; set; }
        public double DestinationToLongitude { get; set; }

        /// <summary>
        /// Gibt die Fahrtrichtung an.
        /// </summary>
        public int Direction { get; set; }

        /// <summary>
        /// Gibt an, dass es sich um eine Autobahnüberwachung handelt.
        /// </summary>
        public bool IsHighwayNotification { get; set; }

        /// <summary>
        /// Gibt bei Notifications bei der Autobahnüberwachung den Minimum-Kilometer an.
        /// </summary>
        public double? KilometerFrom { get; set; }

        /// <summary>
        /// Gibt bei Notifications bei der Autobahnüberwachung den Maximum-Kilometer an.
        /// </summary>
        public double? KilometerTo { get; set; }

        /// <summary>
        /// Gibt bei Benachrichtigungen die GIP.Autobahn ID an.
        /// </summary>
        public long RoadId { get; set; }

        public List<string> RouteGipLinkIds { get; set; }

        public long RouteId { get; set; }

        /// <summary>
        /// Gibt bei Benachrichtigungen die ExternalRouteId (GIP.Ausfahrt/Einfahrt ID) an.
        /// </summary>
        public string RouteExternalId { get; set; }

        public int RouteNotificationId { get; set; }

        /// <summary>
        /// Gibt die von-Zeit an.
        /// </summary>
        public TimeSpan TimeFrom { get; set; }

        /// <summary>
        /// Gibt an, ob der Benachrichtigungstag 24h hat.
        /// </summary>
        public bool TimeFullDay
        {
            get
            {
                // Full day only for exactly 00:00 to 23:59:59; an end of 23:59 does not count.
                return TimeFrom == TimeSpan.FromHours(0) && TimeTo == EndOfDayTimeSpan;
            }
        }

        /// <summary>
        /// Gibt an, ob die Stunden "Benutzerdefiniert" sind.
        /// </summary>
        public bool TimeIsCustom
        {
            get
            {
                // Presets are 06-09, 06-20, 16-19 and the full day; any other window, even one
                // second off, counts as custom.
                return !(TimeFrom == TimeSpan.FromHours(6) && TimeTo == TimeSpan.FromHours(9))
                    && !(TimeFrom == TimeSpan.FromHours(6) && TimeTo == TimeSpan.FromHours(20))
                    && !(TimeFrom == TimeSpan.FromHours(16) && TimeTo == TimeSpan.FromHours(19))
                    && !TimeFullDay;
            }
        }

        /// <summary>
        /// Gibt die bis-Zeit an.
        /// </summary>
        public TimeSpan TimeTo { get; set; }
    }
}
