using System;

namespace BRIDATOR.FENREVO.CommonLibraries.Settings.Interfaces
{
    /// <summary>
    /// The key-value store behind the settings groups, one overload per supported value type
    /// </summary>
    public interface IPreferencesWrapper
    {
        /// <summary>
        /// Whether a value is stored under the key
        /// </summary>
        bool ContainsKey(string key);

        /// <summary>
        /// The stored value, or the default where none is stored
        /// </summary>
        bool Get(string key, bool defaultValue);
        int Get(string key, int defaultValue);
        double Get(string key, double defaultValue);
        float Get(string key, float defaultValue);
        long Get(string key, long defaultValue);
        string Get(string key, string defaultValue);
        DateTime Get(string key, DateTime defaultValue);

        /// <summary>
        /// Stores the value under the key
        /// </summary>
        void Set(string key, bool value);
        void Set(string key, int value);
        void Set(string key, double value);
        void Set(string key, float value);
        void Set(string key, long value);
        void Set(string key, string value);
        void Set(string key, DateTime value);
    }
}
