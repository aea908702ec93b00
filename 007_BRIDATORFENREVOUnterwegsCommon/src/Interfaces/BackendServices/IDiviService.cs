/*
 * Declares DiVi backend calls for login, logout and a customer's sold products and wallet tickets.
 * LoginAsync takes an authorize code and LoginLongTimeTokenAsync takes a customer id plus a
 * long-time token; logout takes both the long-time and auth tokens, and the product and ticket
 * calls need the customer id and auth token.
 */
using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models;
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.BackendServices
{
    public interface IDiviService
    {
        Task<ServiceResponse<LongTimeLoginResponse>> LoginLongTimeTokenAsync(string customerId, string longTimeToken);

        Task<ServiceResponse<GetLoginUrlResponse>> GetLoginUrlAsync();

        Task<ServiceResponse<GetLogoutUrlResponse>> GetLogoutUrlAsync(string authToken);

        Task<ServiceResponse<LoginResponse>> LoginAsync(string authorizeCode);

        Task<ServiceResponse<BaseDiviResponse>> LogoutAsync(string longTimeToken, string authToken);

        Task<ServiceResponse<GetSoldProductsResponse>> GetSoldProductsAsync(string customerId, string authToken);

        Task<ServiceResponse<WalletTicketDownloadResponse>> GetWalletTicketDownloadAsync(string customerId, string ticketId, string authToken);
    }
}
