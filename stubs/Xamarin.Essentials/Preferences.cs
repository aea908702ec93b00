// Stands in for Xamarin.Essentials Preferences: typed values kept in <AppDataDirectory>/preferences.json.
using System;
using System.Globalization;
using System.Text.Json.Nodes;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The app's preferences. Each entry is stored as <c>{"type": ..., "value": ...}</c>; a plain JSON value
    /// written by hand is read as well.
    /// </summary>
    public static class Preferences
    {
        private const string FileName = "preferences.json";

        /// <summary>Whether a value is stored under the key.</summary>
        public static bool ContainsKey(string key) =>
            DeviceStore.Use(FileName, c => (c.ContainsKey(key), false));

        /// <summary>The stored value, or <paramref name="defaultValue"/> when none is stored.</summary>
        public static string Get(string key, string defaultValue) => GetValue(key, defaultValue);

        /// <summary>The stored value, or <paramref name="defaultValue"/> when none is stored.</summary>
        public static bool Get(string key, bool defaultValue) => GetValue(key, defaultValue);

        /// <summary>The stored value, or <paramref name="defaultValue"/> when none is stored.</summary>
        public static int Get(string key, int defaultValue) => GetValue(key, defaultValue);

        /// <summary>The stored value, or <paramref name="defaultValue"/> when none is stored.</summary>
        public static double Get(string key, double defaultValue) => GetValue(key, defaultValue);

        /// <summary>The stored value, or <paramref name="defaultValue"/> when none is stored.</summary>
        public static float Get(string key, float defaultValue) => GetValue(key, defaultValue);

        /// <summary>The stored value, or <paramref name="defaultValue"/> when none is stored.</summary>
        public static long Get(string key, long defaultValue) => GetValue(key, defaultValue);

        /// <summary>The stored value, or <paramref name="defaultValue"/> when none is stored.</summary>
        public static DateTime Get(string key, DateTime defaultValue) => GetValue(key, defaultValue);

        /// <summary>Stores the value; a null string removes the key.</summary>
        public static void Set(string key, string value) => SetValue(key, "string", JsonValue.Create(value));

        /// <summary>Stores the value under the key.</summary>
        public static void Set(string key, bool value) => SetValue(key, "bool", JsonValue.Create(value));

        /// <summary>Stores the value under the key.</summary>
        public static void Set(string key, int value) => SetValue(key, "int", JsonValue.Create(value));

        /// <summary>Stores the value under the key.</summary>
        public static void Set(string key, double value) => SetValue(key, "double", JsonValue.Create(value));

        /// <summary>Stores the value under the key.</summary>
        public static void Set(string key, float value) => SetValue(key, "float", JsonValue.Create(value));

        /// <summary>Stores the value under the key.</summary>
        public static void Set(string key, long value) => SetValue(key, "long", JsonValue.Create(value));

        /// <summary>Stores the value under the key (as a round-trip date string).</summary>
        public static void Set(string key, DateTime value) => SetValue(key, "DateTime", JsonValue.Create(value.ToString("o", CultureInfo.InvariantCulture)));

        private static void SetValue(string key, string type, JsonNode value) =>
            DeviceStore.Use(FileName, c =>
            {
                if (value is null)
                {
                    return (c.Remove(key), true);
                }

                c[key] = new JsonObject { ["type"] = type, ["value"] = value };
                return (true, true);
            });

        private static T GetValue<T>(string key, T defaultValue)
        {
            var node = DeviceStore.Use(FileName, c => (c[key]?.DeepClone(), false));
            var stored = node is JsonObject entry && entry.ContainsKey("type") ? Read(entry["value"], (string)entry["type"]) : Read(node, null);
            if (stored is null)
            {
                return defaultValue;
            }

            if (stored is T typed)
            {
                return typed;
            }

            try
            {
                if (typeof(T) == typeof(DateTime))
                {
                    return (T)(object)DateTime.Parse(Convert.ToString(stored, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                }

                return (T)Convert.ChangeType(stored, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                return defaultValue;
            }
        }

        private static object Read(JsonNode node, string type)
        {
            if (node is not JsonValue value)
            {
                return null;
            }

            switch (type)
            {
                case "bool": return value.GetValue<bool>();
                case "int": return value.GetValue<int>();
                case "long": return value.GetValue<long>();
                case "double": return value.GetValue<double>();
                case "float": return value.GetValue<float>();
                case "DateTime": return DateTime.Parse(value.GetValue<string>(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                case "string": return value.GetValue<string>();
            }

            if (value.TryGetValue(out bool b)) return b;
            if (value.TryGetValue(out long l)) return l;
            if (value.TryGetValue(out double d)) return d;
            return value.TryGetValue(out string s) ? s : null;
        }
    }
}
