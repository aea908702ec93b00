/*
 * Holds four per-user values, each with a getter and a save call: the current location, the device
 * id, the map filters and the push registration id. Only the location and the map filters also
 * have a remove call.
 */
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database
{
    public interface IUserInfoDbService
    {
        Task<LocationModel> GetCurrentLocationAsync();

        Task<string> GetDeviceIdAsync();

        /// <summary>
        /// This call has no Async suffix but still returns a Task, so it must be awaited like the
        /// others.
        /// </summary>
        Task<MapFiltersModel> GetMapFilters();

        Task<string> GetPushNotificaitonsRegistrationIdAsync();

        Task RemoveCurrentLocationAsync();

        Task RemoveMapFiltersAsync();

        Task SaveCurrentLocationAsync(LocationModel location);

        Task SaveDeviceIdAsync(string deviceId);

        Task SaveMapFiltersAsync(MapFiltersModel filters);

        Task SavePushNotificaitonsRegistrationIdAsync(string registrationId);
    }
}
