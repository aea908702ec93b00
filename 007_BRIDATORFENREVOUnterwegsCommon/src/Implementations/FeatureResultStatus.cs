/*
 * Status codes a feature check can report; Unknown is value 0, the default for an unset result.
 */
using Xamarin.Essentials;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    public enum FeatureResultStatus
    {
        Unknown,
        UnknownError,
        NoPermission,
        FeatureNotEnabled,
        FeatureNotSupported,
        Restricted,
        Granted,
        Unavailable
    }
}
