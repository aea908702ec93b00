// Stands in for Prism.Forms' page dialog service (namespace Prism.Services) and the dialog namespace
// (Prism.Services.Dialogs), which the project only imports.
namespace Prism.Services
{
    using System.Threading.Tasks;
    using Xamarin.Forms;

    /// <summary>
    /// Shows page dialogs.
    /// </summary>
    public interface IPageDialogService
    {
        /// <summary>
        /// Shows an alert with one button and completes when it is closed.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="message">The message.</param>
        /// <param name="cancelButton">The button text.</param>
        /// <returns>A task completing when the alert is closed.</returns>
        Task DisplayAlertAsync(string title, string message, string cancelButton);
    }

    /// <summary>
    /// Shows the dialogs through the main page, so Xamarin.Forms hands them to the host.
    /// </summary>
    internal sealed class PageDialogService : IPageDialogService
    {
        public Task DisplayAlertAsync(string title, string message, string cancelButton)
            => Application.Current.MainPage.DisplayAlert(title, message, cancelButton);
    }
}

namespace Prism.Services.Dialogs
{
    using Prism.Common;

    /// <summary>
    /// Parameters handed to a dialog.
    /// </summary>
    public class DialogParameters : ParametersBase
    {
    }
}
