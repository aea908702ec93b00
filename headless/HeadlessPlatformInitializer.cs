// The platform initializer a phone's head hands to the App: the device's own services, as the
// headless device answers them.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using Prism;
using Prism.Ioc;
using Xamarin.Essentials;

namespace BRIDATOR.FENREVO.Unterwegs.Headless
{
    /// <summary>
    /// Registers the services that the platform head supplies.
    /// </summary>
    public sealed class HeadlessPlatformInitializer : IPlatformInitializer
    {
        /// <summary>
        /// The base URLs of the app's servers, by setting name, below the backend stand-in's address.
        /// </summary>
        private static readonly (string setting, string path)[] ServiceUrls =
        {
            ("OdoServiceUrl", "odo/"),
            ("OdinServiceUrl", "odin/"),
            ("CiViServiceUrl", "civi/"),
            ("DiViServiceUrl", "divi/"),
            ("EmergencyInfoServiceUrl", "emergencyinfo/"),
            ("MatomoApiUrl", "matomo/"),
        };

        /// <summary>
        /// Points the app's service settings in the device's preferences at the backend.
        /// </summary>
        public static void PointAtBackend(string backendUrl)
        {
            foreach (var (setting, path) in ServiceUrls)
            {
                Preferences.Set(setting, backendUrl.TrimEnd('/') + "/" + path);
            }
            // The account the backend stand-in asks of Odo's clients.
            Preferences.Set("OdoServiceUser", "unterwegs");
            Preferences.Set("OdoServicePassword", "unterwegs");
        }

        /// <summary>
        /// The user opens a notification the app was sent: the device's push service reports it.
        /// </summary>
        public static void OpenNotification()
        {
            (ContainerLocator.Container.Resolve<IPushNotificationService>() as DeviceServices)?.Open();
        }

        /// <inheritdoc/>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IAccessibilityService, DeviceServices>();
            containerRegistry.RegisterSingleton<IDeviceSettingsManager, DeviceServices>();
            containerRegistry.RegisterSingleton<ICustomImagePermission, DeviceServices>();
            containerRegistry.RegisterSingleton<IVaoLibraryLauncher, DeviceServices>();
            containerRegistry.RegisterSingleton<IPushNotificationService, DeviceServices>();
        }

        /// <summary>
        /// What the headless phone does when the app asks its platform: it prints the request.
        /// </summary>
        private sealed class DeviceServices : IAccessibilityService, IDeviceSettingsManager, ICustomImagePermission, IVaoLibraryLauncher, IPushNotificationService
        {
            public bool IsEnabled => false;

            public string Token => null;

            public event PushNotificationDataEventHandler OnNotificationDeleted;

            public event PushNotificationErrorEventHandler OnNotificationError;

            public event PushNotificationResponseEventHandler OnNotificationOpened;

            public event PushNotificationDataEventHandler OnNotificationReceived;

            public event PushNotificationTokenEventHandler OnTokenRefresh;

            public void SpeakText(string speakText) => Console.WriteLine($"[device] speak {speakText}");

            public void OpenApplicationSettings() => Console.WriteLine("[device] open application settings");

            public void OpenLocationSettings() => Console.WriteLine("[device] open location settings");

            public void OpenNotificationSettings() => Console.WriteLine("[device] open notification settings");

            public bool PushNotificationPermissionGranted() => false;

            public Task<PermissionStatus> CheckStatusAsync() => Permissions.CheckStatusAsync<Permissions.Photos>();

            public Task<PermissionStatus> RequestAsync() => Permissions.RequestAsync<Permissions.Photos>();

            public void LaunchVaoLibrary() => Console.WriteLine("[device] launch route planner library");

            public void ClearAllNotifications()
            {
            }

            public void Open() => OnNotificationOpened?.Invoke(new PushNotificationResponseEventArgs(new Dictionary<string, object>()));

            public void RegisterForPushNotifications() => Console.WriteLine("[device] no push service on this device");

            public void RemoveNotification(int id)
            {
            }

            public void RemoveNotification(string tag, int id)
            {
            }

            public void UnregisterForPushNotifications()
            {
            }
        }
    }
}
