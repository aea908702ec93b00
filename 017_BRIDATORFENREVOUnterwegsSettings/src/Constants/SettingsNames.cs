/*
 * Holds a string constant that names the address selection region of the settings module.
 */
namespace BRIDATOR.FENREVO.Unterwegs.SettingsModule.Constants
{
    public static class SettingsNames
    {
        #region Attributes
        public const string SettingsAddressSelectionRegion = "SettingsAddressSelectionRegion";
        #endregion
    }
}
