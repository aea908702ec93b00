using System.Linq;
using BRIDATOR.FENREVO.Unterwegs.Common.Themes;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Helpers
{
    /// <summary>
    /// Sets up the theme dictionaries: each "StandardX" entry also stands under the plain key X,
    /// which the pages use and which the theme service swaps for "HighContrastX".
    /// </summary>
    public static class StyleHelper
    {
        private const string StandardPrefix = "Standard";

        /// <summary>
        /// Adds the plain key X for every "StandardX" entry of the dictionary that has no X yet.
        /// </summary>
        public static void SetupDynamicResources(ResourceDictionary resourceDictionary)
        {
            var standardKeys = resourceDictionary.Keys
                .Where(key => key.StartsWith(StandardPrefix) && key.Length > StandardPrefix.Length)
                .ToList();

            foreach (var standardKey in standardKeys)
            {
                var key = standardKey.Substring(StandardPrefix.Length);
                if (!resourceDictionary.ContainsKey(key))
                {
                    resourceDictionary.Add(key, resourceDictionary[standardKey]);
                }
            }
        }

        /// <summary>
        /// Finds the <see cref="StylesCollection"/> among the dictionary and its merged
        /// dictionaries; null when there is none.
        /// </summary>
        public static ResourceDictionary FindStylesCollectionResourceDictionary(ResourceDictionary resourceDictionary)
        {
            if (resourceDictionary == null)
            {
                return null;
            }

            if (resourceDictionary is StylesCollection)
            {
                return resourceDictionary;
            }

            foreach (var mergedDictionary in resourceDictionary.MergedDictionaries)
            {
                var found = FindStylesCollectionResourceDictionary(mergedDictionary);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }
    }
}
