// Stands in for Syncfusion.Licensing.SyncfusionLicenseProvider; this stand-in accepts no key.
using System.Diagnostics;

namespace Syncfusion.Licensing
{
    /// <summary>
    /// Licence registration for the Syncfusion controls. No key is valid here: every key is
    /// refused and the app stays unlicensed.
    /// </summary>
    public static class SyncfusionLicenseProvider
    {
        /// <summary>
        /// Refuses <paramref name="licenseKey"/>: the app stays unlicensed.
        /// </summary>
        public static void RegisterLicense(string licenseKey)
        {
            Debug.WriteLine("Syncfusion licence key refused: the app runs unlicensed.");
        }
    }
}
