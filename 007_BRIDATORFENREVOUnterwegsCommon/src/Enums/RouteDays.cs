/*
 * Stores the days a route applies to as bit flags, one bit per day from Monday in bit 0 to Sunday
 * in bit 6.
 */
using System.ComponentModel;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    [System.Flags]
    public enum RouteDays
    {
        None = 0b0000000,

        [Description("RouteMondayShort")]
        Monday = 0b0000001,

        [Description("RouteTuesdayShort")]
        Tuesday = 0b0000010,

        [Description("RouteWednesdayShort")]
        Wednesday = 0b0000100,

        [Description("RouteThursdayShort")]
        Thursday = 0b0001000,

        [Description("RouteFridayShort")]
        Friday = 0b0010000,

        [Description("RouteSaturdayShort")]
        Saturday = 0b0100000,

        [Description("RouteSundayShort")]
        Sunday = 0b1000000,

        /// <summary>
        /// Combined members just OR the day bits: Weekend is 0b1100000 = 96, Weekdays is 31 and
        /// FullWeek is 127, so Weekend.HasFlag(Saturday) is true.
        /// </summary>
        Weekend = Saturday | Sunday,
        Weekdays = Monday | Tuesday | Wednesday | Thursday | Friday,
        FullWeek = Weekdays | Weekend,

        MondayToThursday = Monday | Tuesday | Wednesday | Thursday,
        FridayToSunday = Friday | Weekend
    }
}
