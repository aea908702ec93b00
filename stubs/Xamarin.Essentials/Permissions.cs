// Stands in for Xamarin.Essentials Permissions: answers as the device is set in preferences ("device.permission.<Name>"), else Granted.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>The state of a permission.</summary>
    public enum PermissionStatus
    {
        /// <summary>Not known.</summary>
        Unknown = 0,
        /// <summary>The user refused it.</summary>
        Denied = 1,
        /// <summary>The feature is switched off.</summary>
        Disabled = 2,
        /// <summary>The user granted it.</summary>
        Granted = 3,
        /// <summary>Only partly granted.</summary>
        Restricted = 4
    }

    /// <summary>
    /// The device's runtime permissions.
    /// </summary>
    public static class Permissions
    {
        /// <summary>The preference key prefix that sets a permission's status on the device.</summary>
        internal const string PreferencePrefix = "device.permission.";

        /// <summary>The current status of the permission.</summary>
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().CheckStatusAsync();

        /// <summary>Asks for the permission; the headless user answers as the device is set.</summary>
        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().RequestAsync();

        /// <summary>Whether the app should explain why it asks: true once the user has refused.</summary>
        public static bool ShouldShowRationale<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().ShouldShowRationale();

        /// <summary>
        /// A permission, named by its class name.
        /// </summary>
        public abstract class BasePermission
        {
            /// <summary>The current status: the stored setting, else Granted.</summary>
            public virtual Task<PermissionStatus> CheckStatusAsync()
            {
                var stored = Preferences.Get(PreferencePrefix + GetType().Name, null);
                return Task.FromResult(stored != null && Enum.TryParse(stored, true, out PermissionStatus status) ? status : PermissionStatus.Granted);
            }

            /// <summary>Asks for the permission; answers as <see cref="CheckStatusAsync"/>.</summary>
            public virtual Task<PermissionStatus> RequestAsync() => CheckStatusAsync();

            /// <summary>True when the stored status is Denied.</summary>
            public virtual bool ShouldShowRationale() => CheckStatusAsync().Result == PermissionStatus.Denied;
        }

        /// <summary>Location while the app is in use.</summary>
        public class LocationWhenInUse : BasePermission
        {
        }

        /// <summary>The camera.</summary>
        public class Camera : BasePermission
        {
        }

        /// <summary>The photo library.</summary>
        public class Photos : BasePermission
        {
        }

        /// <summary>Reading external storage.</summary>
        public class StorageRead : BasePermission
        {
        }
    }
}
