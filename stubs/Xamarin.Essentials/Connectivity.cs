// Stands in for Xamarin.Essentials Connectivity: the headless phone is online, unless the preference "device.network" names another NetworkAccess.
using System;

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

    /// <summary>
    /// The device's network state.
    /// </summary>
    public static class Connectivity
    {
        /// <summary>The current network access: as the preference "device.network" names it (e.g. "None"), else internet.</summary>
        public static NetworkAccess NetworkAccess =>
            Enum.TryParse(Preferences.Get("device.network", null), out NetworkAccess access) ? access : NetworkAccess.Internet;
    }
}
