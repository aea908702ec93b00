using Xamarin.CommunityToolkit.Helpers;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Helpers
{
    /// <summary>
    /// Reads translated texts for the current culture.
    /// </summary>
    public static class TranslationHelper
    {
        /// <summary>
        /// The translation of the key in the current culture.
        /// </summary>
        public static string GetResource(string key)
        {
            return LocalizationResourceManager.Current.GetValue(key);
        }
    }
}
