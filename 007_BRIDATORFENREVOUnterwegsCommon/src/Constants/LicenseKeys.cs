/*
 * Holds a license key string as a const, so callers compile its value in.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Constants
{
    public static class LicenseKeys
    {
        public const string SyncfusionLicenseKey = "YOUR_SYNCFUSION_LICENSE_KEY";
    }
}
