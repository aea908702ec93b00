// Stands in for Xamarin.CommunityToolkit.Helpers.LocalizationResourceManager.
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace Xamarin.CommunityToolkit.Helpers
{
    /// <summary>
    /// Reads the app's texts from one <see cref="ResourceManager"/> in the current culture and tells
    /// every bound text when that culture changes.
    /// </summary>
    public class LocalizationResourceManager : INotifyPropertyChanged
    {
        private ResourceManager _resourceManager;
        private CultureInfo _currentCulture = CultureInfo.CurrentUICulture;

        private LocalizationResourceManager()
        {
        }

        /// <summary>
        /// The one instance the app and its translated bindings share.
        /// </summary>
        public static LocalizationResourceManager Current { get; } = new LocalizationResourceManager();

        /// <summary>
        /// Raised with a null name whenever the texts may have changed (Init, culture change), so
        /// bindings on the indexer read their text again.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Culture the texts are read in; setting it refreshes every translated binding.
        /// </summary>
        public CultureInfo CurrentCulture
        {
            get => _currentCulture;
            set
            {
                _currentCulture = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
            }
        }

        /// <summary>
        /// Text for <paramref name="text"/> in <see cref="CurrentCulture"/>, as <see cref="GetValue"/>.
        /// </summary>
        public string this[string text] => GetValue(text);

        /// <summary>
        /// Sets the resources the texts come from and refreshes every translated binding.
        /// </summary>
        public void Init(ResourceManager resource)
        {
            _resourceManager = resource;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }

        /// <summary>
        /// Text for the resource key <paramref name="text"/> in <see cref="CurrentCulture"/>; null
        /// before Init or for an unknown key.
        /// </summary>
        public string GetValue(string text) => _resourceManager?.GetString(text, _currentCulture);
    }
}
