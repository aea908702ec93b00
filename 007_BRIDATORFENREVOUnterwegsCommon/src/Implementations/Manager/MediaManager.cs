/*
 * Gets a photo from the camera or the gallery through the Xamarin.Essentials media picker and
 * copies it into an Images folder below the application folder from the storage helper. Both
 * public methods hand the picker result to the same private save step. That step returns the full
 * path of the copy, or null when there was no photo or copying failed.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager
{
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
    using Xamarin.Essentials.Interfaces;

    /// <inheritdoc />
    public class MediaManager : IMediaManager
    {
        private static readonly string PhotoFolderName = "Images";

        private readonly ILoggerProxy _log;
        private readonly IMediaPicker _mediaPicker;
        private readonly IStorageHelper _storageHelper;

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaManager"/> class.
        /// </summary>
        /// <param name="log">The logger proxy.</param>
        /// <param name="mediaPicker">The media picker.</param>
        /// <param name="storageHelper">The storage helper.</param>
        public MediaManager(
            ILoggerProxy log,
            IMediaPicker mediaPicker,
            IStorageHelper storageHelper)
        {
            _log = log;
            _mediaPicker = mediaPicker;
            _storageHelper = storageHelper;
        }

        /// <inheritdoc />
        public async Task<string> TakePhotoAndSaveToStorageAsync()
        {
            // Exceptions from the picker itself are not caught here and reach the caller; only the
            // save step logs and swallows errors.
            var mediaCapture = await _mediaPicker.CapturePhotoAsync();
            return await SavePhotoToStorageAsync(mediaCapture);
        }

        /// <inheritdoc />
        public async Task<string> PickPhotoAndSaveToStorageAsync()
        {
            var mediaCapture = await _mediaPicker.PickPhotoAsync();
            return await SavePhotoToStorageAsync(mediaCapture);
        }

        private async Task<string> SavePhotoToStorageAsync(Xamarin.Essentials.FileResult photo)
        {
            if (photo != null)
            {
                try
                {
                    string photosDir = Path.Combine(_storageHelper.ApplicationFolderPath, PhotoFolderName);
                    // The folder is created on the first save and reused afterwards.
                    if (!Directory.Exists(photosDir))
                    {
                        Directory.CreateDirectory(photosDir);
                    }

                    // The picker's file name is kept as is, so a second photo with the same name
                    // replaces the first copy.
                    string photoPath = Path.Combine(photosDir, photo.FileName);
                    using var stream = await photo.OpenReadAsync();
                    // File.Create truncates an existing file, so a shorter photo written over a
                    // longer file leaves no old bytes at the end.
                    using var newStream = File.Create(photoPath);
                    await stream.CopyToAsync(newStream);

                    return photoPath;
                }
                catch (Exception e)
                {
                    _log.Error(e.Message, e);
                }
            }
            else
            {
                _log.Warn("Picture provided to save was null");
            }

            // This is reached both for a null photo and after a logged exception, so callers
            // cannot tell the two apart from the result.
            return null;
        }
    }
}
