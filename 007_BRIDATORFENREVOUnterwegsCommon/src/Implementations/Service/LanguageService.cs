/*
 * Keeps the app's language choice in sync across the stored settings, the localization manager's
 * culture and the application state machine. The constructor reads the ';'-separated list of
 * supported codes from the global settings once, so the list and its indices stay fixed for the
 * service's lifetime. GetCurrentLanguage resolves an index and applies its culture as a side
 * effect. SetCurrentLanguage takes such an index, stores the code, switches the culture and fires
 * LanguageChanged.
 */
using Acr.UserDialogs;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.CommunityToolkit.Helpers;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Service
{
    public class LanguageService : ILanguageService
    {
        #region -- Private members --

        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly ISettings _settings;
        private readonly IApplicationStateManager _applicationStateManager;

        #endregion


        #region -- Public Properties --
        
        public List<string> Languages { get; }
        
        public List<string> SupportedLanguageCodes { get; }

        #endregion


        #region -- Constructor --


        public LanguageService(LocalizationResourceManager localizationResourceManager, ISettings settings, IApplicationStateManager applicationStateManager)
        {
            _localizationResourceManager = localizationResourceManager;
            _settings = settings;
            _applicationStateManager = applicationStateManager;

            // Each entry is trimmed, so "de; en" yields ["de", "en"]; a trailing ';' adds an empty
            // code.
            SupportedLanguageCodes = _settings.Global().SupportedLanguages.Split(';').Select(l => l.Trim()).ToList();
            
            Languages = new List<string>();
            // Each display name is looked up by using the language code itself as the resource
            // key.
            Languages.Init(SupportedLanguageCodes.Select(l => _localizationResourceManager.GetValue(l)));
        }

        #endregion


        #region -- Public helper methods --

        /// <summary>
        /// Tries three sources in turn: the stored language by exact match, then the current
        /// culture's two-letter name, then the configured fallback language.
        /// </summary>
        public int GetCurrentLanguage()
        {
            var currentLanguageIndex = SupportedLanguageCodes.IndexOf(_settings.Global().ApplicationLanguage);
            
            if (currentLanguageIndex == -1)
            {
                // Codes are lowercased for this match, so the code "DE" matches a culture of de-AT
                // through its two-letter name "de".
                currentLanguageIndex = SupportedLanguageCodes.Select(l => l.ToLower()).ToList().IndexOf(_localizationResourceManager.CurrentCulture.TwoLetterISOLanguageName);
            }

            if (currentLanguageIndex == -1)
            {
                currentLanguageIndex = SupportedLanguageCodes.IndexOf(_settings.Global().UnsupportedLanguageFallbackApplicationLanguage);
            }
            
            // The resolved culture is applied here, so reading the current language also switches
            // the UI culture.
            _localizationResourceManager.CurrentCulture = new CultureInfo(SupportedLanguageCodes[currentLanguageIndex]);
            
            return currentLanguageIndex;
        }

        public void SetCurrentLanguage(int languageIndex)
        {
            // Out-of-range indices, including -1, are ignored without changing anything.
            if (languageIndex < 0 || languageIndex >= SupportedLanguageCodes.Count)
            {
                return;
            }

            var languageCode = SupportedLanguageCodes[languageIndex];

            _settings.Global().ApplicationLanguage = languageCode;

            // The culture is switched before the trigger fires, so LanguageChanged handlers
            // already see the new culture.
            _localizationResourceManager.CurrentCulture = new CultureInfo(languageCode);

            _applicationStateManager.Fire(ApplicationStateTrigger.LanguageChanged);
        }

        #endregion
    }
}
