// Stands in for Plugin.Media.Abstractions: IMedia, MediaFile and the option types of its signatures.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    /// <summary>Options for picking from the gallery.</summary>
    public class PickMediaOptions
    {
    }

    /// <summary>Options for picking several files.</summary>
    public class MultiPickerOptions
    {
    }

    /// <summary>Options for storing a taken photo.</summary>
    public class StoreCameraMediaOptions
    {
    }

    /// <summary>Options for storing a taken video.</summary>
    public class StoreVideoOptions : StoreCameraMediaOptions
    {
    }

    /// <summary>A photo or video file from the gallery or camera.</summary>
    public class MediaFile : IDisposable
    {
        /// <summary>Creates the media file for the file at <paramref name="path"/>.</summary>
        public MediaFile(string path)
        {
            Path = path;
        }

        /// <summary>The file's path.</summary>
        public string Path { get; }

        /// <summary>Releases the file (nothing is held open).</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>The gallery and camera, as MediaPluginAdapter implements it.</summary>
    public interface IMedia
    {
        /// <summary>Whether a camera is present.</summary>
        bool IsCameraAvailable { get; }

        /// <summary>Whether photos can be picked.</summary>
        bool IsPickPhotoSupported { get; }

        /// <summary>Whether videos can be picked.</summary>
        bool IsPickVideoSupported { get; }

        /// <summary>Whether photos can be taken.</summary>
        bool IsTakePhotoSupported { get; }

        /// <summary>Whether videos can be taken.</summary>
        bool IsTakeVideoSupported { get; }

        /// <summary>Prepares the plugin; true when ready.</summary>
        Task<bool> Initialize();

        /// <summary>Picks a photo; null when cancelled.</summary>
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default);

        /// <summary>Picks several photos; null when cancelled.</summary>
        Task<List<MediaFile>> PickPhotosAsync(PickMediaOptions options = null, MultiPickerOptions pickerOptions = null, CancellationToken token = default);

        /// <summary>Picks a video; null when cancelled.</summary>
        Task<MediaFile> PickVideoAsync(CancellationToken token = default);

        /// <summary>Takes a photo; null when cancelled.</summary>
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default);

        /// <summary>Takes a video; null when cancelled.</summary>
        Task<MediaFile> TakeVideoAsync(StoreVideoOptions options, CancellationToken token = default);
    }
}
