using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Proxy
{
    /// <summary>
    /// Forwards to the registered Xamarin.Essentials browser.
    /// </summary>
    public class BrowserProxy : IBrowserProxy
    {
        private readonly IBrowser _browser;

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowserProxy"/> class.
        /// </summary>
        public BrowserProxy(IBrowser browser)
        {
            _browser = browser;
        }

        /// <inheritdoc />
        public Task OpenAsync(string url)
        {
            return _browser.OpenAsync(url);
        }

        /// <inheritdoc />
        public Task OpenAsync(string url, BrowserLaunchMode launchMode)
        {
            return _browser.OpenAsync(url, launchMode);
        }
    }
}
