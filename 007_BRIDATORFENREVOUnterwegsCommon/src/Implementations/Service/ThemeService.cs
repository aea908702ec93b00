/*
 * Manages the app theme choices Automatic, Light, Dark and High contrast as indices into a
 * localized list. GetAllAppThemes rebuilds that list in a fixed order, and GetCurrentAppTheme
 * calls it first. SetAppTheme relies on the list already built, so one of these two must run
 * before it. The choice is stored as an OSAppTheme value in the global settings, with a separate
 * onboarding flag for high contrast. High contrast is realized by pointing style resource keys at
 * their "HighContrast" or "Standard" variants.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using System;
using System.Collections.Generic;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Service
{
    internal class ThemeService : IThemeService
    {
        #region -- Private members --

        private readonly IApplicationStateManager _applicationStateManager;
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly ISettings _settings;
        /// <summary>
        /// Holds the localized names in index order 0 Automatic, 1 Light, 2 Dark, 3 High contrast.
        /// Indices 0 to 2 therefore equal the OSAppTheme values Unspecified, Light and Dark.
        /// </summary>
        private List<string> _allThemes;

        private string _auto;
        private string _dark;
        private string _highContrast;
        private string _light;

        #endregion


        #region -- Constructor --

        public ThemeService(LocalizationResourceManager localizationResourceManager, ISettings settings, IApplicationStateManager applicationStateManager)
        {
            _localizationResourceManager = localizationResourceManager;
            _settings = settings;
            _applicationStateManager = applicationStateManager;
        }

        #endregion


        #region -- Public helper methods --

        public List<string> GetAllAppThemes()
        {
            // Names are reread on every call, so the list follows the current UI language.
            _light = _localizationResourceManager.GetValue(TranslationKeys.LighTheme);
            _dark = _localizationResourceManager.GetValue(TranslationKeys.DarkTheme);
            _highContrast = _localizationResourceManager.GetValue(TranslationKeys.HighContrastTheme);
            _auto = _localizationResourceManager.GetValue(TranslationKeys.Automatic);

            _allThemes = new List<string> { _auto, _light, _dark, _highContrast };
            return _allThemes;
        }

        public int GetCurrentAppTheme()
        {
            GetAllAppThemes();

            // The high contrast flag overrides the stored theme, which is Light whenever high
            // contrast is set through SetAppTheme.
            if (!_settings.Onboarding().UseHighContrast)
            {
                return _settings.Global().CurrentTheme switch
                {
                    (int)OSAppTheme.Light => _allThemes.IndexOf(_light),
                    (int)OSAppTheme.Dark => _allThemes.IndexOf(_dark),
                    (int)OSAppTheme.Unspecified => _allThemes.IndexOf(_auto),
                    _ => _allThemes.IndexOf(_auto)
                };
            }

            return _allThemes.IndexOf(_highContrast);
        }

        public void SetAppTheme(int newTheme)
        {
            // Only the four indices of the theme list are accepted; anything else is ignored.
            if (newTheme < 0 || newTheme > 3)
            {
                return;
            }

            if (_allThemes[newTheme] == _highContrast)
            {
                // Turning high contrast on also forces the light theme, which is stored below.
                ToggleHighContrastTheme(true);

                _settings.Onboarding().UseHighContrast = true;
            }
            else
            {
                // Leaving high contrast restores the standard styles only when it was actually on.
                if (_settings.Onboarding().UseHighContrast)
                {
                    ToggleHighContrastTheme(false);
                    _settings.Onboarding().UseHighContrast = false;
                }
            }

            // Index 3 (high contrast) is stored as Light (1); indices 0 to 2 are stored unchanged
            // because they already equal the OSAppTheme values.
            var appTheme = _allThemes[newTheme] == _highContrast ? (int)OSAppTheme.Light : newTheme;
            _settings.Global().CurrentTheme = appTheme;

            _applicationStateManager.Fire(ApplicationStateTrigger.ThemeChanged);

            // The stored int is converted back to OSAppTheme to apply it to the running
            // application.
            Application.Current.UserAppTheme = (OSAppTheme)Enum.ToObject(typeof(OSAppTheme), appTheme);
        }

        /// <summary>
        /// Without a running Application there are no resources to switch, so nothing happens.
        /// </summary>
        public void ToggleHighContrastTheme(bool highContrast)
        {
            if (Application.Current == null)
            {
                return;
            }

            // Changes are gathered first because assigning into the dictionary while enumerating
            // bridator Keys would throw.
            var keysToSwitch = new Dictionary<string, string>();

            if (highContrast)
            {
                _settings.Global().CurrentTheme = (int)OSAppTheme.Light;
                Application.Current.UserAppTheme = OSAppTheme.Light;
            }

            var stylesCollections = StyleHelper.FindStylesCollectionResourceDictionary(Application.Current.Resources);
            if (stylesCollections != null)
            {
                foreach (var key in stylesCollections.Keys)
                {
                    // For a key such as "Label", the high contrast variant is "HighContrastLabel"
                    // and the standard one is "StandardLabel". Keys with neither variant are left
                    // alone.
                    var highContrastKey = "HighContrast" + key;
                    var standardKey = "Standard" + key;
                    if (highContrast && stylesCollections.ContainsKey(highContrastKey))
                    {
                        keysToSwitch[key] = highContrastKey;
                        continue;
                    }

                    // When switching off, or when no high contrast variant exists, the key falls
                    // back to its standard variant.
                    if (stylesCollections.ContainsKey(standardKey))
                    {
                        keysToSwitch[key] = standardKey;
                    }
                }

                foreach (var entry in keysToSwitch)
                {
                    // Each base key is pointed at the variant's style object, so lookups by the
                    // base key now return that variant.
                    stylesCollections[entry.Key] = stylesCollections[entry.Value];
                }
            }
        }
        #endregion
    }
}
