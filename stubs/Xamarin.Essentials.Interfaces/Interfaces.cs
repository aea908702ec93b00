// Stands in for the Xamarin.Essentials.Interfaces package's interfaces (namespace Xamarin.Essentials.Interfaces).
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials.Interfaces
{
    /// <summary>The installed app (<see cref="Xamarin.Essentials.AppInfo"/>).</summary>
    public interface IAppInfo
    {
        /// <summary>The app's display name.</summary>
        string Name { get; }

        /// <summary>The app's version as text.</summary>
        string VersionString { get; }
    }

    /// <summary>Opens web pages (<see cref="Xamarin.Essentials.Browser"/>).</summary>
    public interface IBrowser
    {
        /// <summary>Opens the page in the system browser.</summary>
        Task OpenAsync(string uri);

        /// <summary>Opens the page in the browser chosen by <paramref name="launchMode"/>.</summary>
        Task OpenAsync(string uri, BrowserLaunchMode launchMode);
    }

    /// <summary>The clipboard (<see cref="Xamarin.Essentials.Clipboard"/>).</summary>
    public interface IClipboard
    {
        /// <summary>Whether the clipboard holds text.</summary>
        bool HasText { get; }

        /// <summary>Puts the text on the clipboard.</summary>
        Task SetTextAsync(string text);

        /// <summary>The text on the clipboard.</summary>
        Task<string> GetTextAsync();
    }

    /// <summary>The network state (<see cref="Xamarin.Essentials.Connectivity"/>).</summary>
    public interface IConnectivity
    {
        /// <summary>The current network access.</summary>
        NetworkAccess NetworkAccess { get; }
    }

    /// <summary>The device (<see cref="Xamarin.Essentials.DeviceInfo"/>).</summary>
    public interface IDeviceInfo
    {
        /// <summary>The platform.</summary>
        DevicePlatform Platform { get; }

        /// <summary>The operating system version.</summary>
        Version Version { get; }
    }

    /// <summary>Opens URIs (<see cref="Xamarin.Essentials.Launcher"/>).</summary>
    public interface ILauncher
    {
        /// <summary>Opens the URI.</summary>
        Task OpenAsync(string uri);
    }

    /// <summary>The gallery and camera (<see cref="Xamarin.Essentials.MediaPicker"/>).</summary>
    public interface IMediaPicker
    {
        /// <summary>Picks a photo; null when none.</summary>
        Task<FileResult> PickPhotoAsync();

        /// <summary>Takes a photo; null when none.</summary>
        Task<FileResult> CapturePhotoAsync();
    }

    /// <summary>Runtime permissions (<see cref="Xamarin.Essentials.Permissions"/>).</summary>
    public interface IPermissions
    {
        /// <summary>The current status of the permission.</summary>
        Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : Permissions.BasePermission, new();

        /// <summary>Asks for the permission.</summary>
        Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : Permissions.BasePermission, new();

        /// <summary>Whether the app should explain why it asks.</summary>
        bool ShouldShowRationale<TPermission>() where TPermission : Permissions.BasePermission, new();
    }

    /// <summary>The phone app (<see cref="Xamarin.Essentials.PhoneDialer"/>).</summary>
    public interface IPhoneDialer
    {
        /// <summary>Opens the dialer with the number.</summary>
        void Open(string number);
    }

    /// <summary>The secure store (<see cref="Xamarin.Essentials.SecureStorage"/>).</summary>
    public interface ISecureStorage
    {
        /// <summary>The stored string, or null.</summary>
        Task<string> GetAsync(string key);

        /// <summary>Stores the string.</summary>
        Task SetAsync(string key, string value);

        /// <summary>Removes the key; true when it was stored.</summary>
        bool Remove(string key);
    }

    /// <summary>The share sheet (<see cref="Xamarin.Essentials.Share"/>).</summary>
    public interface IShare
    {
        /// <summary>Shares the text.</summary>
        Task RequestAsync(ShareTextRequest request);
    }

    /// <summary>The version history (<see cref="Xamarin.Essentials.VersionTracking"/>).</summary>
    public interface IVersionTracking
    {
        /// <summary>The running version.</summary>
        string CurrentVersion { get; }

        /// <summary>The running build.</summary>
        string CurrentBuild { get; }
    }

    /// <summary>Web sign-in (<see cref="Xamarin.Essentials.WebAuthenticator"/>).</summary>
    public interface IWebAuthenticator
    {
        /// <summary>Follows the login page to the callback and returns its parameters.</summary>
        Task<WebAuthenticatorResult> AuthenticateAsync(Uri url, Uri callbackUrl);
    }
}
