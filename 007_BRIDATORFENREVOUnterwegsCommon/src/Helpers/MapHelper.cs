using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Helpers
{
    /// <summary>
    /// Geographic calculations.
    /// </summary>
    public static class MapHelper
    {
        private const double EarthRadiusInMeters = 6371000d;

        /// <summary>
        /// The great-circle distance between two points in metres.
        /// </summary>
        public static double CalculateDistance(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            var dLat = ToRadians(latitude2 - latitude1);
            var dLon = ToRadians(longitude2 - longitude1);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                    + Math.Cos(ToRadians(latitude1)) * Math.Cos(ToRadians(latitude2)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return EarthRadiusInMeters * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        private static double ToRadians(double degrees) => degrees * Math.PI / 180d;
    }
}
