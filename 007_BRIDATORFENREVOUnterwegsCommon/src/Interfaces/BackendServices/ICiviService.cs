/*
 * Declares calls to the CiVi backend that read and write a user's destinations, favorite webcams
 * and routes; each async call takes an auth token and returns its data wrapped in a
 * ServiceResponse. Each Set call sends a whole collection and gets back a LoginResponse rather
 * than the stored items.
 */
using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.CiVi.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.BackendServices
{
    public interface ICiviService
    {
        Task<ServiceResponse<IEnumerable<Destination>>> GetDestinationsAsync(string authToken);

        Task<ServiceResponse<IEnumerable<FavoriteWebcam>>> GetFavoriteWebcamsAsync(string authToken);

        Task<ServiceResponse<string>> GetLoginStatusAsync(string authToken);

        /// <summary>
        /// This method and GetLogoutWithLoginRedirectUrl are the only synchronous members and the
        /// only ones that take no auth token.
        /// </summary>
        string GetLoginUrl();

        string GetLogoutWithLoginRedirectUrl();

        Task<ServiceResponse<IEnumerable<Route>>> GetRoutesAsync(string authToken);

        Task<ServiceResponse<object>> LogoutAsync(string authToken);

        Task<ServiceResponse<LoginResponse>> SetDestinationsAsync(string authToken, IEnumerable<Destination> destinations);

        Task<ServiceResponse<LoginResponse>> SetFavoriteWebcamsAsync(string authToken, IEnumerable<FavoriteWebcam> webcams);

        Task<ServiceResponse<LoginResponse>> SetRoutesAsync(string authToken, IEnumerable<Route> routes);
    }
}
