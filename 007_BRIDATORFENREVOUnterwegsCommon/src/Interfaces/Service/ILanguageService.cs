/*
 * Declares language settings: lists of names and codes, plus getting and setting the current
 * language by integer index.
 */
#nullable enable

using System.Collections.Generic;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service
{
    public interface ILanguageService
    {
        public List<string> Languages { get; }

        public List<string> SupportedLanguageCodes { get; }

        public int GetCurrentLanguage();

        public void SetCurrentLanguage(int languageIndex);
    }
}
