// Stands in for Xamarin.Essentials Connectivity: the headless phone is online over WiFi, unless the preference "device.network" names another NetworkAccess.
using System;
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    /// <summary>How far the device's network reaches.</summary>
    public enum NetworkAccess
    {
        /// <summary>Not known.</summary>
        Unknown = 0,
        /// <summary>No connection.</summary>
        None = 1,
        /// <summary>Local network only.</summary>
        Local = 2,
        /// <summary>Limited internet access.</summary>
        ConstrainedInternet = 3,
        /// <summary>Full internet access.</summary>
        Internet = 4
    }

    /// <summary>A kind of network connection.</summary>
    public enum ConnectionProfile
    {
        /// <summary>Not known.</summary>
        Unknown = 0,
        /// <summary>Bluetooth.</summary>
        Bluetooth = 1,
        /// <summary>Mobile data.</summary>
        Cellular = 2,
        /// <summary>Wired.</summary>
        Ethernet = 3,
        /// <summary>Wireless LAN.</summary>
        WiFi = 4
    }

    /// <summary>
    /// The device's network state.
    /// </summary>
    public static class Connectivity
    {
        /// <summary>The current network access: as the preference "device.network" names it (e.g. "None"), else internet.</summary>
        public static NetworkAccess NetworkAccess =>
            Enum.TryParse(Preferences.Get("device.network", null), out NetworkAccess access) ? access : NetworkAccess.Internet;

        /// <summary>The active connection profiles: WiFi.</summary>
        public static IEnumerable<ConnectionProfile> ConnectionProfiles => new[] { ConnectionProfile.WiFi };
    }
}
