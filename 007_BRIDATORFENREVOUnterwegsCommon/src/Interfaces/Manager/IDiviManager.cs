/*
 * Declares the Divi account operations. These are browser login and logout, a login status check,
 * the list of sold products, and a wallet ticket download by ticket id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    public interface IDiviManager
    {
        Task<IEnumerable<ProductModel>> GetSoldProductsAsync();

        Task<WalletTicketDownloadResponse> GetWalletTicketDownloadAsync(string ticketId);

        Task<bool> IsUserLoggedInAsync();

        /// <summary>
        /// Like the Civi login, this takes an optional awaitable Func&lt;Task&gt; callback that
        /// defaults to null.
        /// </summary>
        Task<bool> LoginThroughBrowserAsync(System.Func<Task> actionAfterSuccessfullyLogin = default);

        Task<bool> LogoutThroughBrowserAsync();
    }
}
