/*
 * Relative paths for the mobile API that DiviService hands to CreateRequestAsync, each built once
 * at type initialization by prefixing Base.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi
{
    public class DiViServiceMethods
    {
        /// <summary>
        /// Shared version prefix; for example Login resolves to "api/mobile/v17/login", so changing
        /// it moves every endpoint together.
        /// </summary>
        private const string Base = "api/mobile/v17";

        public static readonly string GetLoginUrl = $"{Base}/getCiamLoginUrl";

        public static readonly string GetLogoutUrl = $"{Base}/getCiamLogoutUrl";

        public static readonly string Login = $"{Base}/login";

        public static readonly string Logout = $"{Base}/logout";

        public static readonly string LoginLongTimeToken = $"{Base}/loginWithLongTimeToken";

        public static readonly string GetSoldProducts = $"{Base}/getSoldProductsForCustomer";

        public static readonly string WalletTicketDownload = $"{Base}/createTicketPassbookDownloadToken";
    }
}
