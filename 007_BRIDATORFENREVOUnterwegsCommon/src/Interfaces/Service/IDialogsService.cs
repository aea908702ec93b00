/*
 * Declares dialog calls: an action sheet returning a nullable string, an awaitable confirmation
 * returning bool, and an alert that returns void and so cannot be awaited.
 */
#nullable enable

using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service
{
    public interface IDialogsService
    {
        public Task<string?> ActionSheetAsync(string? title, string? cancelText, string? destructiveText, params string?[] choices);

        public Task<bool> ConfirmAsync(string title, string message, string okText, string cancelText);

        public void ShowAllertDialog(string title, string message, string okText);
    }
}
