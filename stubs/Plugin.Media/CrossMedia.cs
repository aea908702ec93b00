// Stands in for Plugin.Media CrossMedia: the headless phone's gallery and camera give the photo it holds at <AppDataDirectory>/device/photo.jpg (or .png); it has no videos.
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;

namespace Plugin.Media
{
    /// <summary>
    /// The device's media plugin.
    /// </summary>
    public static class CrossMedia
    {
        /// <summary>The plugin for this device.</summary>
        public static IMedia Current { get; } = new DeviceMedia();

        private class DeviceMedia : IMedia
        {
            public bool IsCameraAvailable => true;

            public bool IsPickPhotoSupported => true;

            public bool IsPickVideoSupported => false;

            public bool IsTakePhotoSupported => true;

            public bool IsTakeVideoSupported => false;

            public Task<bool> Initialize() => Task.FromResult(true);

            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default) =>
                Task.FromResult(MediaPicker.DevicePhotoPath is string path ? new MediaFile(path) : null);

            public async Task<List<MediaFile>> PickPhotosAsync(PickMediaOptions options = null, MultiPickerOptions pickerOptions = null, CancellationToken token = default) =>
                await PickPhotoAsync(options, token) is MediaFile file ? new List<MediaFile> { file } : null;

            public Task<MediaFile> PickVideoAsync(CancellationToken token = default) => Task.FromResult<MediaFile>(null);

            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default) => PickPhotoAsync(null, token);

            public Task<MediaFile> TakeVideoAsync(StoreVideoOptions options, CancellationToken token = default) => Task.FromResult<MediaFile>(null);
        }
    }
}
