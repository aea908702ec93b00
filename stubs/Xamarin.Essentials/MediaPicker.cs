// Stands in for Xamarin.Essentials MediaPicker and FileResult: the gallery and camera give the photo the device holds at <AppDataDirectory>/device/photo.jpg (or .png).
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

[assembly: InternalsVisibleTo("Plugin.Media")]

namespace Xamarin.Essentials
{
    /// <summary>A file the user chose.</summary>
    public class FileResult
    {
        /// <summary>Creates the result for the file at <paramref name="fullPath"/>.</summary>
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
        }

        /// <summary>The file's full path.</summary>
        public string FullPath { get; }

        /// <summary>The file's name.</summary>
        public string FileName => Path.GetFileName(FullPath);

        /// <summary>Opens the file for reading.</summary>
        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    /// <summary>
    /// The device's photo gallery and camera.
    /// </summary>
    public static class MediaPicker
    {
        /// <summary>The photo the device holds (<c>device/photo.jpg</c> or <c>.png</c> in the data folder), or null when none.</summary>
        internal static string DevicePhotoPath
        {
            get
            {
                var folder = Path.Combine(FileSystem.AppDataDirectory, "device");
                foreach (var name in new[] { "photo.jpg", "photo.png" })
                {
                    var path = Path.Combine(folder, name);
                    if (File.Exists(path))
                    {
                        return path;
                    }
                }

                return null;
            }
        }

        /// <summary>Picks the device's photo from the gallery; null when it holds none.</summary>
        public static Task<FileResult> PickPhotoAsync() => Task.FromResult(DevicePhotoPath is string path ? new FileResult(path) : null);

        /// <summary>Takes a photo: the device's photo; null when it holds none.</summary>
        public static Task<FileResult> CapturePhotoAsync() => PickPhotoAsync();
    }
}
