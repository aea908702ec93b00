using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    /// <summary>
    /// Each overload hands routing to the default map app instead of navigating inside this app.
    /// </summary>
    public interface IAppNavigationService
    {
        /// <summary>
        /// Launches default map with navigation to the given location
        /// </summary>
        /// <param name="sourceAddress"></param>
        /// <param name="destinationAddress"></param>
        /// <returns></returns>
        Task StartNavigationAsync(string sourceAddress, string destinationAddress);

        /// <summary>
        /// Launches default map with navigation to the given location
        /// </summary>
        /// <param name="sourceLatitude"></param>
        /// <param name="sourceLongitude"></param>
        /// <param name="destinationLatitude"></param>
        /// <param name="destinationLongitude"></param>
        /// <returns></returns>
        Task StartNavigationAsync(double? sourceLatitude, double? sourceLongitude, double? destinationLatitude, double? destinationLongitude);
    }
}
