/*
 * Exposes the Plugin.Media camera and gallery functions through the IMedia interface by forwarding
 * each member to CrossMedia.Current, the library's shared instance. The class holds no state of
 * its own, so code written against IMedia can be given a different implementation.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Adapter
{
    public class MediaPluginAdapter : IMedia
    {
        /// <summary>
        /// Each capability flag is an expression-bodied property, so it is read from the plugin
        /// anew on every access rather than cached.
        /// </summary>
        public bool IsCameraAvailable => CrossMedia.Current.IsCameraAvailable;
        public bool IsPickPhotoSupported => CrossMedia.Current.IsPickPhotoSupported;
        public bool IsPickVideoSupported => CrossMedia.Current.IsPickVideoSupported;
        public bool IsTakePhotoSupported => CrossMedia.Current.IsTakePhotoSupported;
        public bool IsTakeVideoSupported => CrossMedia.Current.IsTakeVideoSupported;

        public Task<bool> Initialize()
        {
            return CrossMedia.Current.Initialize();
        }

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default)
        {
            return CrossMedia.Current.PickPhotoAsync(options, token);
        }

        public Task<List<MediaFile>> PickPhotosAsync(PickMediaOptions options = null, MultiPickerOptions pickerOptions = null, CancellationToken token = default)
        {
            return CrossMedia.Current.PickPhotosAsync(options, pickerOptions, token);
        }

        public Task<MediaFile> PickVideoAsync(CancellationToken token = default)
        {
            return CrossMedia.Current.PickVideoAsync(token);
        }

        /// <summary>
        /// Unlike the pick methods, taking a photo or video has no default for options, so callers
        /// must pass one; it goes to the plugin unchanged.
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default)
        {
            return CrossMedia.Current.TakePhotoAsync(options, token);
        }

        public Task<MediaFile> TakeVideoAsync(StoreVideoOptions options, CancellationToken token = default)
        {
            return CrossMedia.Current.TakeVideoAsync(options, token);
        }
    }
}
