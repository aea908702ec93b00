/*
 * Initializes user values from an optional location that defaults to null. It also removes the
 * predefined location and saves the device id, the map filters and the push registration id.
 */
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    public interface IUserInfoManager
    {
        Task InitializeValuesAsync(LocationModel location = default);

        Task RemovePredefinedLocationAsync();

        Task SaveDeviceIdAsync(string deviceId);

        Task SaveMapFiltersAsync(MapFiltersModel mapFilters);

        Task SavePushNotificaitonsRegistrationIdAsync(string registrationId);
    }
}
