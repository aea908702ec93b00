/*
 * Builds the app-info strings shown to the user from three injected services. The version text
 * comes from a localized format resource filled with the tracked version and build. The
 * notification id is the user info service's current registration id. The route planner text is
 * another localized resource filled with a fixed string. No state is kept apart from the injected
 * services, so the methods can be called in any order.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <inheritdoc cref="IAppInfoProvider"/>
    public class AppInfoProvider : IAppInfoProvider
    {
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly Interfaces.Service.IUserInfoService _userInfoService;
        private readonly IVersionTracking _versionTracking;

        public AppInfoProvider(IVersionTracking versionTracking, LocalizationResourceManager localizationResourceManager, Interfaces.Service.IUserInfoService userInfoService)
        {
            _versionTracking = versionTracking;
            _localizationResourceManager = localizationResourceManager;
            _userInfoService = userInfoService;
        }

        /// <inheritdoc cref="IAppInfoProvider.GetCurrentAppVersion"/>
        public string GetCurrentAppVersion()
        {
            // Version and build are passed as format arguments in that order, so the
            // FenrevoAppVersion resource's placeholders decide the layout; for example, version
            // "2.1" and build "45" fill the first and second slots.
            return _localizationResourceManager.GetValue(TranslationKeys.FenrevoAppVersion, new object[] { _versionTracking.CurrentVersion, _versionTracking.CurrentBuild });
        }

        /// <inheritdoc cref="IAppInfoProvider.GetCurrentNotificationId"/>
        public string GetCurrentNotificationId()
        {
            // Read on every call, so it reflects whatever value the user info service holds at
            // that moment.
            return _userInfoService.RegistrationId;
        }

        /// <inheritdoc cref="IAppInfoProvider.GetCurrentVaoVersion"/>
        public string GetCurrentVaoVersion()
        {
            //NotImplemented
            return _localizationResourceManager.GetValue(TranslationKeys.VaoRouteplaner, "<notimplemented>");
        }
    }
}
