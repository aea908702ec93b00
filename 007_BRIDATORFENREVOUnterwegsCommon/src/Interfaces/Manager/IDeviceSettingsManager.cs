/*
 * Exposes four synchronous calls to open system settings screens and to check push notification
 * permission.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    public interface IDeviceSettingsManager
    {
        void OpenApplicationSettings();

        void OpenLocationSettings();

        void OpenNotificationSettings();

        bool PushNotificationPermissionGranted();
    }
}
