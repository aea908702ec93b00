/*
 * Checks or requests an image permission, each reporting a Xamarin.Essentials PermissionStatus.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    public interface ICustomImagePermission
    {
        Task<PermissionStatus> CheckStatusAsync();

        Task<PermissionStatus> RequestAsync();
    }
}
