// Stands in for the Xamarin.Essentials.Interfaces package's implementations (namespace Xamarin.Essentials.Implementation), each forwarding to the Essentials statics.
using System;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;

namespace Xamarin.Essentials.Implementation
{
    /// <summary>Forwards to <see cref="Xamarin.Essentials.AppInfo"/>.</summary>
    public class AppInfoImplementation : IAppInfo
    {
        /// <inheritdoc />
        public string Name => AppInfo.Name;

        /// <inheritdoc />
        public string VersionString => AppInfo.VersionString;
    }

    /// <summary>Forwards to <see cref="Xamarin.Essentials.Browser"/>.</summary>
    public class BrowserImplementation : IBrowser
    {
        /// <inheritdoc />
        public Task OpenAsync(string uri) => Browser.OpenAsync(uri);

        /// <inheritdoc />
        public Task OpenAsync(string uri, BrowserLaunchMode launchMode) => Browser.OpenAsync(uri, launchMode);
    }

    /// <summary>Forwards to <see cref="Xamarin.Essentials.Clipboard"/>.</summary>
    public class ClipboardImplementation : IClipboard
    {
        /// <inheritdoc />
        public bool HasText => Clipboard.HasText;

        /// <inheritdoc />
        public Task SetTextAsync(string text) => Clipboard.SetTextAsync(text);

        /// <inheritdoc />
        public Task<string> GetTextAsync() => Clipboard.GetTextAsync();
    }

    /// <summary>Forwards to <see cref="Xamarin.Essentials.Connectivity"/>.</summary>
    public class ConnectivityImplementation : IConnectivity
    {
        /// <inheritdoc />
        public NetworkAccess NetworkAccess => Connectivity.NetworkAccess;
    }

    /// <summary>Forwards to <see cref="Xamarin.Essentials.DeviceInfo"/>.</summary>
    public class DeviceInfoImplementation : IDeviceInfo
    {
        /// <inheritdoc />
        public DevicePlatform Platform => DeviceInfo.Platform;

        /// <inheritdoc />
        public Version Version => DeviceInfo.Version;
    }

    /// <summary>Forwards to <see cref="Xamarin.Essentials.Launcher"/>.</summary>
    public class LauncherImplementation : ILauncher
    {
        /// <inheritdoc />
        public Task OpenAsync(string uri) => Launcher.OpenAsync(uri);
    }

    /// <summary>Forwards to <see cref="Xamarin.Essentials.MediaPicker"/>.</summary>
    public class MediaPickerImplementation : IMediaPicker
    {
        /// <inheritdoc />
        public Task<FileResult> PickPhotoAsync() => MediaPicker.PickPhotoAsync();

        /// <inheritdoc />
        public Task<FileResult> CapturePhotoAsync() => MediaPicker.CapturePhotoAsync();
    }

    /// <summary>Forwards to <see cref="Xamarin.Essentials.Permissions"/>.</summary>
    public class PermissionsImplementation : IPermissions
    {
        /// <inheritdoc />
        public Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : Permissions.BasePermission, new() =>
            Permissions.CheckStatusAsync<TPermission>();

        /// <inheritdoc />
        public Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : Permissions.BasePermission, new() =>
            Permissions.RequestAsync<TPermission>();

        /// <inheritdoc />
        public bool ShouldShowRationale<TPermission>() where TPermission : Permissions.BasePermission, new() =>
            Permissions.ShouldShowRationale<TPermission>();
    }

    /// <summary>Forwards to <see cref="Xamarin.Essentials.PhoneDialer"/>.</summary>
    public class PhoneDialerImplementation : IPhoneDialer
    {
        /// <inheritdoc />
        public void Open(string number) => PhoneDialer.Open(number);
    }

    /// <summary>Forwards to <see cref="Xamarin.Essentials.SecureStorage"/>.</summary>
    public class SecureStorageImplementation : ISecureStorage
    {
        /// <inheritdoc />
        public Task<string> GetAsync(string key) => SecureStorage.GetAsync(key);

        /// <inheritdoc />
        public Task SetAsync(string key, string value) => SecureStorage.SetAsync(key, value);

        /// <inheritdoc />
        public bool Remove(string key) => SecureStorage.Remove(key);
    }

    /// <summary>Forwards to <see cref="Xamarin.Essentials.Share"/>.</summary>
    public class ShareImplementation : IShare
    {
        /// <inheritdoc />
        public Task RequestAsync(ShareTextRequest request) => Share.RequestAsync(request);
    }

    /// <summary>Forwards to <see cref="Xamarin.Essentials.VersionTracking"/>.</summary>
    public class VersionTrackingImplementation : IVersionTracking
    {
        /// <inheritdoc />
        public string CurrentVersion => VersionTracking.CurrentVersion;

        /// <inheritdoc />
        public string CurrentBuild => VersionTracking.CurrentBuild;
    }

    /// <summary>Forwards to <see cref="Xamarin.Essentials.WebAuthenticator"/>.</summary>
    public class WebAuthenticatorImplementation : IWebAuthenticator
    {
        /// <inheritdoc />
        public Task<WebAuthenticatorResult> AuthenticateAsync(Uri url, Uri callbackUrl) => WebAuthenticator.AuthenticateAsync(url, callbackUrl);
    }
}
