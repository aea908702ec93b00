namespace BRIDATOR.FENREVO.CommonLibraries.Settings.Interfaces
{
    /// <summary>
    /// Base settings interface for simple get/set operations
    /// </summary>
    public interface ISettingsGroup
    {
        /// <summary>
        /// Generic method for getting the settingsValue from the settingsProvider
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="settingsKey"></param>
        TValue GetValue<TValue>(string settingsKey);

        /// <summary>
        /// Generic method for setting a settings using a settingsProvider
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="settingKey"></param>
        /// <param name="settingValue"></param>
        void SetValue<TValue>(string settingKey, TValue settingValue);
    }
}
