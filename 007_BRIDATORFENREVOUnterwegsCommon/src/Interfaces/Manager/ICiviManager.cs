/*
 * Declares the Civi account operations: browser login and logout, a login status check, and an
 * OnLoggedIn event that carries a bool. It also reads and sets favorite webcams as strings, and
 * sets and syncs destinations and routes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    public interface ICiviManager
    {
        event EventHandler<bool> OnLoggedIn;

        Task<IEnumerable<string>> GetFavoriteWebcamsAsync();

        Task<bool> IsUserLoggedInAsync();

        /// <summary>
        /// The optional callback is a Func&lt;Task&gt;, so it can be awaited. It defaults to null.
        /// </summary>
        Task<bool> LoginThroughBrowserAsync(Func<Task> actionAfterSuccessfullyLogin = default);

        Task<bool> LogoutAsync();

        Task<bool> SetDestinationsAsync();

        Task<bool> SetFavoriteWebcamsAsync(IEnumerable<string> webcams);

        Task<bool> SetRoutesAsync();

        Task SyncDestinationsWithBackendAsync();

        Task SyncRoutesWithBackendAsync();
    }
}
