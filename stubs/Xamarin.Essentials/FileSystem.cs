// Stands in for Xamarin.Essentials FileSystem: the headless phone's app data and cache folders.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The app's folders on the device.
    /// </summary>
    public static class FileSystem
    {
        /// <summary>
        /// The environment variable that, when set, names the app's data folder.
        /// </summary>
        internal const string DataDirectoryVariable = "UNTERWEGS_DATA_DIR";

        /// <summary>
        /// The app's data folder: <c>UNTERWEGS_DATA_DIR</c> when set (read on each call), else
        /// <c>&lt;LocalApplicationData&gt;/Unterwegs</c>; created when missing.
        /// </summary>
        public static string AppDataDirectory
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable(DataDirectoryVariable);
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Unterwegs");
                }

                dir = Path.GetFullPath(dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// The app's cache folder, beside the data folder (<c>&lt;data&gt;.cache</c>); created when missing.
        /// </summary>
        public static string CacheDirectory
        {
            get
            {
                var dir = AppDataDirectory.TrimEnd(Path.DirectorySeparatorChar) + ".cache";
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }
}
