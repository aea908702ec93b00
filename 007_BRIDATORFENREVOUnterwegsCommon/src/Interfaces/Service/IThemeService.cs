/*
 * Declares theme settings: listing theme names, getting and setting the current theme as an int,
 * and toggling high contrast.
 */
#nullable enable

using System.Collections.Generic;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service
{
    public interface IThemeService
    {
        public List<string> GetAllAppThemes();

        public int GetCurrentAppTheme();

        public void SetAppTheme(int newTheme);

        public void ToggleHighContrastTheme(bool highContrast);
    }
}
