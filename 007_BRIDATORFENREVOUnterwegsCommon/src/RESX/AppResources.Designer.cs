using System.Globalization;
using System.Resources;

namespace BRIDATOR.FENREVO.Unterwegs.Common.RESX
{
    /// <summary>
    /// Access to the translation resources (AppResources.resx, German, and its culture variants).
    /// The keys are the strings in <see cref="TranslationKeys"/>.
    /// </summary>
    public class AppResources
    {
        private static ResourceManager _resourceManager;

        /// <summary>
        /// The resource manager that reads AppResources for a culture.
        /// </summary>
        public static ResourceManager ResourceManager =>
            _resourceManager ??= new ResourceManager("BRIDATOR.FENREVO.Unterwegs.Common.RESX.AppResources", typeof(AppResources).Assembly);

        /// <summary>
        /// The culture used for lookups through this class; null means the current UI culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }
    }
}
