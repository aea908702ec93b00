using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using Xamarin.Essentials;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <summary>
    /// Places the app's files in the device's app data folder.
    /// </summary>
    public class StorageHelper : IStorageHelper
    {
        private const string DatabaseFileName = "Unterwegs.db3";

        /// <inheritdoc />
        public string ApplicationFolderPath => FileSystem.AppDataDirectory;

        /// <inheritdoc />
        public string DatabasePath => System.IO.Path.Combine(ApplicationFolderPath, DatabaseFileName);
    }
}
