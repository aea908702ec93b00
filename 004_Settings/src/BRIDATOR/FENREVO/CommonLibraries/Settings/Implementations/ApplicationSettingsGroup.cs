using System;
using System.Text;
using System.Text.RegularExpressions;
using BRIDATOR.FENREVO.CommonLibraries.Settings.Interfaces;

namespace BRIDATOR.FENREVO.CommonLibraries.Settings.Implementations
{
    /// <summary>
    /// A base class for managing settingsGroups
    /// </summary>
    public abstract class ApplicationSettingsGroup : ISettingsGroup
    {
        #region fields
        private readonly IPreferencesWrapper _wrapper;
        #endregion

        #region constants

        private const string SettingKeyNotExistErrorText = "The setting '{0}' doesn't exist";
        private const string SettingsPropertyErrorText = "Settings property name cannot be null or empty";
        private const string SettingTypeNotSupportedErrorText = "Settings of the type '{0}' are not supported";

        #endregion

        #region abstract

        /// <summary>
        /// Set the default settings using <code>SetDefaultValue<T></code>
        /// </summary>
        protected abstract void ApplyDefaultSettings();

        #endregion

        #region constructor

        /// <summary>
        /// Initialize the underlying type instance and apply the default settings
        /// </summary>
        /// <param name="wrapper">The <see cref="IPreferencesWrapper"/> to be used</param>
        protected ApplicationSettingsGroup(IPreferencesWrapper wrapper)
        {
            // The store must be assigned before ApplyDefaultSettings runs, because the defaults
            // are written through it.
            _wrapper = wrapper;
            // This virtual call runs before the subclass constructor body, so an override sees
            // subclass fields still unset. It may only use values it receives or holds as
            // constants.
            ApplyDefaultSettings();
        }

        #endregion

        #region ISettingsGroup

        /// <summary>
        /// Generic method for getting the settingsValue from the settingsProvider
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="settingsKey"></param>
        public TValue GetValue<TValue>(string settingsKey)
        {
            // A missing key throws rather than returning a default, so SetDefaultValue must have
            // stored every key that is read.
            if (!_wrapper.ContainsKey(settingsKey))
            {
                throw new ArgumentException(string.Format(SettingKeyNotExistErrorText, settingsKey));
            }

            if (typeof(TValue) == typeof(bool))
            {
                // The default passed here is never returned, because the key was checked above.
                // Reading with a type other than the one written is left to the store.
                return ConvertValue<bool, TValue>(_wrapper.Get(settingsKey, default(bool)));
            }
            if (typeof(TValue) == typeof(int))
            {
                return ConvertValue<int, TValue>(_wrapper.Get(settingsKey, default(int)));
            }
            if (typeof(TValue) == typeof(double))
            {
                return ConvertValue<double, TValue>(_wrapper.Get(settingsKey, default(double)));
            }
            if (typeof(TValue) == typeof(float))
            {
                return ConvertValue<float, TValue>(_wrapper.Get(settingsKey, default(float)));
            }
            if (typeof(TValue) == typeof(long))
            {
                return ConvertValue<long, TValue>(_wrapper.Get(settingsKey, default(long)));
            }
            if (typeof(TValue) == typeof(string))
            {
                return ConvertValue<string, TValue>(_wrapper.Get(settingsKey, (string)default));
            }
            if (typeof(TValue) == typeof(DateTime))
            {
                return ConvertValue<DateTime, TValue>(_wrapper.Get(settingsKey, default(DateTime)));
            }
            // Enums are stored as their member name text. Renaming or removing a member leaves
            // stored text that Enum.Parse rejects.
            if (typeof(TValue).IsEnum)
            {
                return ConvertValue<string, TValue>(_wrapper.Get(settingsKey, (string)default));
            }
            throw new ArgumentException(string.Format(SettingTypeNotSupportedErrorText, typeof(TValue)));
        }

        /// <summary>
        /// Generic method for setting a settings using a settingsProvider
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="settingsKey"></param>
        /// <param name="settingsValue"></param>
        public void SetValue<TValue>(string settingsKey, TValue settingsValue)
        {
            // The branch order matches GetValue. Each supported type must appear in both methods,
            // or writes and reads disagree.
            if (typeof(TValue) == typeof(bool))
            {
                _wrapper.Set(settingsKey, ConvertValue<TValue, bool>(settingsValue));
            }
            else if (typeof(TValue) == typeof(int))
            {
                _wrapper.Set(settingsKey, ConvertValue<TValue, int>(settingsValue));
            }
            else if (typeof(TValue) == typeof(double))
            {
                _wrapper.Set(settingsKey, ConvertValue<TValue, double>(settingsValue));
            }
            else if (typeof(TValue) == typeof(float))
            {
                _wrapper.Set(settingsKey, ConvertValue<TValue, float>(settingsValue));
            }
            else if (typeof(TValue) == typeof(long))
            {
                _wrapper.Set(settingsKey, ConvertValue<TValue, long>(settingsValue));
            }
            else if (typeof(TValue) == typeof(string))
            {
                _wrapper.Set(settingsKey, ConvertValue<TValue, string>(settingsValue));
            }
            else if (typeof(TValue) == typeof(DateTime))
            {
                _wrapper.Set(settingsKey, ConvertValue<TValue, DateTime>(settingsValue));
            }
            else if (typeof(TValue).IsEnum)
            {
                // An enum is written as bridator name, for example Theme.Dark becomes "Dark".
                _wrapper.Set(settingsKey, ConvertValue<TValue, string>(settingsValue));
            }
            else
            {
                throw new ArgumentException(string.Format(SettingTypeNotSupportedErrorText, typeof(TValue)));
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Get a concatenated SettingsKeyName if the ClassName is found in the class-path
        /// </summary>
        protected virtual string GetSettingsKeyName(string propertyName,
          string propertyPath)
        {
            // Throws on null, empty or whitespace names.
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                throw new ArgumentNullException(SettingsPropertyErrorText);
            }
            if (string.IsNullOrWhiteSpace(propertyPath))
            {
                // Without a path the key is the bare property name, so two groups with the same
                // property name share one key.
                return propertyName;
            }

            // Takes the file name between a backslash and ".cs". For example,
            // "C:\src\AppSettings.cs" with "Theme" gives "AppSettings.Theme". A path with only
            // forward slashes does not match, and the key is then just the property name. Renaming
            // the file or the property changes the key and leaves stored values behind.
            var classNameMatch = Regex.Match(propertyPath, @"(?<=\\)(\w*)(?=\.cs$)");
            var sb = new StringBuilder();
            if (classNameMatch.Success)
            {
                sb.Append(classNameMatch.Value).Append(".");
            }

            sb.Append(propertyName);
            return sb.ToString();
        }

        /// <summary>
        /// Generic method for getting the property value
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="propertyName"></param>
        /// <param name="propertyPath"></param>
        protected T GetValue<T>([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null,
            [System.Runtime.CompilerServices.CallerFilePath] string propertyPath = null)
        {
            // Called from a property getter, the caller attributes supply the property name and
            // file, so the getter needs no arguments.
            return GetValue<T>(GetSettingsKeyName(propertyName, propertyPath));
        }

        /// <summary>
        /// Event if a setting is changed
        /// </summary>
        /// <param name="settingKey"></param>
        /// <param name="settingValue"></param>
        protected virtual void OnSettingChanged(string settingKey, object settingValue)
        { }

        /// <summary>
        /// Set a value for the <code>T</code> type property if it's not already set
        /// </summary>
        /// <typeparam name="T">The type of the <see cref="value"/></typeparam>
        /// <param name="propertyName">The property name to be used</param>
        /// <param name="value">The default value</param>
        /// <param name="propertyPath"></param>
        protected void SetDefaultValue<T>(string propertyName, T value,
            [System.Runtime.CompilerServices.CallerFilePath] string propertyPath = null)
        {
            // The path defaults to the caller's file, so a default set in a subclass gets the same
            // key as that subclass's property accessors.
            var keyName = GetSettingsKeyName(propertyName, propertyPath);

            // Existing values are never overwritten, so a stored user choice survives a new
            // default. No change notification is raised here.
            if (!_wrapper.ContainsKey(keyName))
            {
                SetValue(keyName, value);
            }
        }

        /// <summary>
        /// Generic method for setting the property value
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <param name="propertyName"></param>
        /// <param name="propertyPath"></param>
        protected void SetValue<T>(T value,
            [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null,
            [System.Runtime.CompilerServices.CallerFilePath] string propertyPath = null)
        {
            SetValue(GetSettingsKeyName(propertyName, propertyPath), value);
            // The notification gets the bare property name, not the prefixed store key, and fires
            // after the write has succeeded.
            OnSettingChanged(propertyName, value);
        }

        /// <summary>
        /// Convert any value to another type and handle the <code>Enum</code> types separately
        /// </summary>
        /// <typeparam name="TIn"></typeparam>
        /// <typeparam name="TOut"></typeparam>
        /// <param name="input"></param>
        /// <returns></returns>
        private static TOut ConvertValue<TIn, TOut>(TIn input)
        {
            // Enum to string uses the member name, not bridator number.
            if (typeof(TIn).IsEnum && typeof(TOut) == typeof(string))
            {
                return (TOut)Convert.ChangeType(input.ToString(), typeof(string));
            }
            if (typeof(TOut).IsEnum && typeof(TIn) == typeof(string))
            {
                // Enum.Parse is case-sensitive here and throws on a name that is not defined. A
                // null input throws before parsing.
                return (TOut)Enum.Parse(typeof(TOut), input.ToString());
            }
            // On every non-enum path TIn and TOut are the same type, so converting to TIn still
            // yields a value that casts to TOut.
            return (TOut)Convert.ChangeType(input, typeof(TIn));
        }

        #endregion
    }
}
