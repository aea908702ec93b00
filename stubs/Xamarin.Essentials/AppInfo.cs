// Stands in for Xamarin.Essentials AppInfo and VersionTracking: the installed app's identity and version history.
using System;
using System.Linq;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The installed app as the headless phone knows it.
    /// </summary>
    public static class AppInfo
    {
        /// <summary>The app's display name.</summary>
        public static string Name => "Unterwegs";

        /// <summary>The app's version as text.</summary>
        public static string VersionString => "1.7.1";

        /// <summary>The app's version.</summary>
        public static Version Version => Version.Parse(VersionString);
    }

    /// <summary>
    /// Records each app version and build that has run, in the preferences.
    /// </summary>
    public static class VersionTracking
    {
        private const string VersionsKey = "VersionTracking.Versions";
        private const string BuildsKey = "VersionTracking.Builds";

        /// <summary>Records the current version and build in the history when they are new.</summary>
        public static void Track()
        {
            Record(VersionsKey, CurrentVersion);
            Record(BuildsKey, CurrentBuild);
        }

        /// <summary>The running version.</summary>
        public static string CurrentVersion => AppInfo.VersionString;

        /// <summary>The running build.</summary>
        public static string CurrentBuild => "1";

        private static void Record(string key, string value)
        {
            var history = Preferences.Get(key, null)?.Split('|').ToList() ?? new System.Collections.Generic.List<string>();
            if (!history.Contains(value))
            {
                history.Add(value);
                Preferences.Set(key, string.Join("|", history));
            }
        }
    }
}
