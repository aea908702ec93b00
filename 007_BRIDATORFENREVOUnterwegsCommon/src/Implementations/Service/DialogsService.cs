/*
 * Wraps the Acr.UserDialogs singleton, captured once in the constructor, behind IDialogsService,
 * so callers get action sheets, confirmations and alerts without using the library directly.
 */
#region

using System.Threading.Tasks;
using Acr.UserDialogs;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;

#endregion

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Service
{
    public class DialogsService : IDialogsService
    {
        readonly IUserDialogs _userDialogs;

        public DialogsService()
        {
            _userDialogs = UserDialogs.Instance;
        }

        public async Task<string> ActionSheetAsync(string title, string cancelText, string destructiveText, params string[] choices)
        {
            // The default argument fills the library's cancellation-token slot, so code cannot
            // cancel the sheet.
            return await _userDialogs.ActionSheetAsync(title, cancelText, destructiveText, default, choices);
        }

        public async Task<bool> ConfirmAsync(string title, string message, string okText, string cancelText)
        {
            // Title and message are swapped here because the library takes the message first.
            return await _userDialogs.ConfirmAsync(message, title, okText, cancelText);
        }

        public void ShowAllertDialog(string title, string message, string okText)
        {
            _userDialogs.Alert(message, title, okText);
        }
    }
}
