// Stands in for Xamarin.Essentials Launcher, Browser, Share, PhoneDialer and Clipboard: each prints what it was asked ("[device] ...").
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>How the browser is opened.</summary>
    public enum BrowserLaunchMode
    {
        /// <summary>The system's in-app browser.</summary>
        SystemPreferred = 0,
        /// <summary>The external browser app.</summary>
        External = 1
    }

    /// <summary>Text handed to the share sheet.</summary>
    public class ShareTextRequest
    {
        /// <summary>The text shared.</summary>
        public string Text { get; set; }
    }

    /// <summary>Opens URIs in the apps registered for them.</summary>
    public static class Launcher
    {
        /// <summary>Opens the URI.</summary>
        public static Task OpenAsync(string uri) => DeviceReport.Write("Launcher.OpenAsync", uri);
    }

    /// <summary>Opens web pages.</summary>
    public static class Browser
    {
        /// <summary>Opens the page in the system browser.</summary>
        public static Task OpenAsync(string uri) => OpenAsync(uri, BrowserLaunchMode.SystemPreferred);

        /// <summary>Opens the page in the browser chosen by <paramref name="launchMode"/>.</summary>
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode) => DeviceReport.Write("Browser.OpenAsync", uri + " " + launchMode);
    }

    /// <summary>The share sheet.</summary>
    public static class Share
    {
        /// <summary>Shares the text.</summary>
        public static Task RequestAsync(ShareTextRequest request) => DeviceReport.Write("Share.RequestAsync", request?.Text);
    }

    /// <summary>The phone app.</summary>
    public static class PhoneDialer
    {
        /// <summary>Opens the dialer with the number.</summary>
        public static void Open(string number) => DeviceReport.Write("PhoneDialer.Open", number);
    }

    /// <summary>The system clipboard, which keeps the text set.</summary>
    public static class Clipboard
    {
        private static string _text;

        /// <summary>Whether the clipboard holds text.</summary>
        public static bool HasText => !string.IsNullOrEmpty(_text);

        /// <summary>Puts the text on the clipboard.</summary>
        public static Task SetTextAsync(string text)
        {
            _text = text;
            return DeviceReport.Write("Clipboard.SetTextAsync", text);
        }

        /// <summary>The text on the clipboard.</summary>
        public static Task<string> GetTextAsync() => Task.FromResult(_text);
    }

    /// <summary>Prints a device action on standard output.</summary>
    internal static class DeviceReport
    {
        /// <summary>Writes <c>[device] ACTION ARGUMENT</c> as one line.</summary>
        internal static Task Write(string action, string argument)
        {
            Console.WriteLine("[device] " + action + " " + argument?.Replace('\n', ' ').Replace('\r', ' '));
            return Task.CompletedTask;
        }
    }
}
