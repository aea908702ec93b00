using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using Xamarin.CommunityToolkit.Helpers;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices
{
    /// <summary>
    /// Base for app backend clients, adding the app logger and the current UI language.
    /// </summary>
    public class UnterwegsServiceBase : ServiceBase
    {
        protected readonly ILoggerProxy _logger;
        protected readonly LocalizationResourceManager LocalizationResourceManager;

        public UnterwegsServiceBase(
             IApiClientLogger loggerAdapter,
             string serviceBaseUrl,
             IAuthorizationProvider authorizationProvider,
             LocalizationResourceManager localizationResourceManager,
             ILoggerProxy logger)
            : base(loggerAdapter, serviceBaseUrl, authorizationProvider)
        {
            LocalizationResourceManager = localizationResourceManager;
            _logger = logger;
        }

        /// <summary>
        /// Upper-cased two-letter code of the selected UI culture, for example de-AT gives "DE".
        /// </summary>
        protected string GetLanguageCode()
        {
            return LocalizationResourceManager.CurrentCulture.TwoLetterISOLanguageName.ToUpper();
        }
    }
}
