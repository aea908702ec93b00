/*
 * Turns a bound TripModel into a one-line travel time and distance label; any other value, null
 * included, gives an empty string, and converting back always returns null.
 */
using System;
using Xamarin.Forms;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Converters
{
    public class RouteToTimeAndDistanceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var travelTimeAndDuration = string.Empty;
            if (!(value is TripModel trip))
            {
                return travelTimeAndDuration;
            }

            // The hours part appears only when nonzero, so a 5-minute, 800 m trip reads "5 min |
            // 0.8 km".
            if (trip.TravelTime.Hours > 0)
            {
                travelTimeAndDuration += $"{trip.TravelTime.Hours} h ";
            }

            // Example: 1 h 25 min and 12345 m give "1 h 25 min | 12.3 km". The decimal separator
            // follows the current culture, not the culture argument.
            travelTimeAndDuration += $"{trip.TravelTime.Minutes} min | {trip.TotalLengthInMeters/1000d:0.0} km";

            return travelTimeAndDuration;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
