// Stands in for Acr.UserDialogs (UserDialogs, IUserDialogs): each dialog is shown on the app's current Forms page, or printed as "[dialog] ..." when no page is up.
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    /// <summary>
    /// The dialogs the app shows.
    /// </summary>
    public interface IUserDialogs
    {
        /// <summary>Shows an action sheet; completes with the chosen button's text.</summary>
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons);

        /// <summary>Asks the user to confirm; true when OK was chosen.</summary>
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null);

        /// <summary>Shows a message with one button.</summary>
        void Alert(string message, string title = null, string okText = null);
    }

    /// <summary>
    /// The dialogs of this device.
    /// </summary>
    public static class UserDialogs
    {
        /// <summary>The dialogs instance.</summary>
        public static IUserDialogs Instance { get; } = new FormsUserDialogs();

        private class FormsUserDialogs : IUserDialogs
        {
            public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons) =>
                Show(page => page.DisplayActionSheet(title, cancel, destructive, buttons),
                     $"ActionSheet {title}: {string.Join(" | ", new[] { destructive }.Concat(buttons ?? Array.Empty<string>()).Where(b => b != null))} [{cancel}]",
                     cancel);

            public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null) =>
                Show(page => page.DisplayAlert(title, message, okText ?? "OK", cancelText ?? "Cancel"),
                     $"Confirm {title}: {message} [{okText ?? "OK"}] [{cancelText ?? "Cancel"}]",
                     false);

            public void Alert(string message, string title = null, string okText = null) =>
                _ = Show(async page =>
                         {
                             await page.DisplayAlert(title, message, okText ?? "OK");
                             return true;
                         },
                         $"Alert {title}: {message} [{okText ?? "OK"}]",
                         true);

            /// <summary>
            /// Shows the dialog on the current page on the main thread; without a page prints it and
            /// completes with <paramref name="dismissed"/>.
            /// </summary>
            private static Task<T> Show<T>(Func<Page, Task<T>> dialog, string text, T dismissed)
            {
                var page = Application.Current?.MainPage;
                if (page is null)
                {
                    Console.WriteLine("[dialog] " + text);
                    return Task.FromResult(dismissed);
                }

                return Device.InvokeOnMainThreadAsync(() => dialog(page));
            }
        }
    }
}
