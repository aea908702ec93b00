using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy
{
    /// <summary>
    /// Opens web pages in the device's browser.
    /// </summary>
    public interface IBrowserProxy
    {
        /// <summary>
        /// Opens the url in the system preferred browser.
        /// </summary>
        Task OpenAsync(string url);

        /// <summary>
        /// Opens the url in the given browser mode.
        /// </summary>
        Task OpenAsync(string url, BrowserLaunchMode launchMode);
    }
}
