/*
 * Relative endpoint paths held as static strings; each Get/Set pair holds an identical path, so
 * the value alone does not separate reading from writing.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi
{
    public class CiViServiceMethods
    {
        /// <summary>
        /// Interpolated syntax without placeholders, so it is a plain constant like the others.
        /// </summary>
        public static readonly string Login = $"loginapp";

        public static readonly string Logout = $"logoutapp";

        public static readonly string GetLoginStatus = $"getloginstatus";

        public static readonly string GetFavorites = "api/favorites";

        public static readonly string SetFavorites = "api/favorites";

        public static readonly string GetRoutes = "api/routes";

        public static readonly string SetRoutes = "api/routes";

        public static readonly string GetDestinations = "api/destinations";

        public static readonly string SetDestinations = "api/destinations";
    }
}
