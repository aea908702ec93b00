/*
 * Both calls return a string from a Task. One takes a photo and the other picks one, and each
 * saves the image to storage.
 */
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    public interface IMediaManager
    {
        Task<string> TakePhotoAndSaveToStorageAsync();
        Task<string> PickPhotoAndSaveToStorageAsync();
    }
}
