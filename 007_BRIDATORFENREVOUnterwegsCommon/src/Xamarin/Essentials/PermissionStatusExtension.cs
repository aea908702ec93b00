/*
 * Converts a Xamarin.Essentials PermissionStatus into the app's FeatureResultStatus, so callers
 * work with a single status type. Denied becomes NoPermission and Disabled becomes
 * FeatureNotEnabled.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;

namespace Xamarin.Essentials
{
    public static class PermissionStatusExtension
    {
        public static FeatureResultStatus ToFeatureResultStatus(this PermissionStatus ps)
        {
            // Any value not listed here, including one added to the enum later, falls back to
            // Unknown.
            return ps switch
                   {
                       PermissionStatus.Unknown => FeatureResultStatus.Unknown,
                       PermissionStatus.Denied => FeatureResultStatus.NoPermission,
                       PermissionStatus.Disabled => FeatureResultStatus.FeatureNotEnabled,
                       PermissionStatus.Granted => FeatureResultStatus.Granted,
                       PermissionStatus.Restricted => FeatureResultStatus.Restricted,
                       _ => FeatureResultStatus.Unknown
                   };
        }
    }
}
