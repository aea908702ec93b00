// Stands in for Xamarin.Essentials Geolocation: the position the device is given in preferences ("device.latitude", "device.longitude").
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>A position on earth.</summary>
    public class Location
    {
        /// <summary>Creates a location.</summary>
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Timestamp = DateTimeOffset.UtcNow;
        }

        /// <summary>Latitude in degrees.</summary>
        public double Latitude { get; set; }

        /// <summary>Longitude in degrees.</summary>
        public double Longitude { get; set; }

        /// <summary>When the position was taken.</summary>
        public DateTimeOffset Timestamp { get; set; }
    }

    /// <summary>
    /// The device's position.
    /// </summary>
    public static class Geolocation
    {
        /// <summary>The preference key holding the device's latitude.</summary>
        internal const string LatitudeKey = "device.latitude";

        /// <summary>The preference key holding the device's longitude.</summary>
        internal const string LongitudeKey = "device.longitude";

        /// <summary>The current position, or null when the device has none.</summary>
        public static Task<Location> GetLocationAsync()
        {
            if (!Preferences.ContainsKey(LatitudeKey) || !Preferences.ContainsKey(LongitudeKey))
            {
                return Task.FromResult<Location>(null);
            }

            return Task.FromResult(new Location(Preferences.Get(LatitudeKey, 0d), Preferences.Get(LongitudeKey, 0d)));
        }
    }
}
