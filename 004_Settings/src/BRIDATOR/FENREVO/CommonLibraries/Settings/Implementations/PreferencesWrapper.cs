using System;
using BRIDATOR.FENREVO.CommonLibraries.Settings.Interfaces;
using Xamarin.Essentials;

namespace BRIDATOR.FENREVO.CommonLibraries.Settings.Implementations
{
    /// <summary>
    /// The settings store on the device: forwards every call to <see cref="Preferences"/>
    /// </summary>
    public class PreferencesWrapper : IPreferencesWrapper
    {
        /// <inheritdoc />
        public bool ContainsKey(string key) => Preferences.ContainsKey(key);

        /// <inheritdoc />
        public bool Get(string key, bool defaultValue) => Preferences.Get(key, defaultValue);

        /// <inheritdoc />
        public int Get(string key, int defaultValue) => Preferences.Get(key, defaultValue);

        /// <inheritdoc />
        public double Get(string key, double defaultValue) => Preferences.Get(key, defaultValue);

        /// <inheritdoc />
        public float Get(string key, float defaultValue) => Preferences.Get(key, defaultValue);

        /// <inheritdoc />
        public long Get(string key, long defaultValue) => Preferences.Get(key, defaultValue);

        /// <inheritdoc />
        public string Get(string key, string defaultValue) => Preferences.Get(key, defaultValue);

        /// <inheritdoc />
        public DateTime Get(string key, DateTime defaultValue) => Preferences.Get(key, defaultValue);

        /// <inheritdoc />
        public void Set(string key, bool value) => Preferences.Set(key, value);

        /// <inheritdoc />
        public void Set(string key, int value) => Preferences.Set(key, value);

        /// <inheritdoc />
        public void Set(string key, double value) => Preferences.Set(key, value);

        /// <inheritdoc />
        public void Set(string key, float value) => Preferences.Set(key, value);

        /// <inheritdoc />
        public void Set(string key, long value) => Preferences.Set(key, value);

        /// <inheritdoc />
        public void Set(string key, string value) => Preferences.Set(key, value);

        /// <inheritdoc />
        public void Set(string key, DateTime value) => Preferences.Set(key, value);
    }
}
