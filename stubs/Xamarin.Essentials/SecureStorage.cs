// Stands in for Xamarin.Essentials SecureStorage: strings kept in <AppDataDirectory>/securestorage.json.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The device's secure key-value store for strings.
    /// </summary>
    public static class SecureStorage
    {
        private const string FileName = "securestorage.json";

        /// <summary>The stored string, or null when none is stored.</summary>
        public static Task<string> GetAsync(string key) =>
            Task.FromResult(DeviceStore.Use(FileName, c => (c[key]?.GetValue<string>(), false)));

        /// <summary>Stores the string under the key.</summary>
        public static Task SetAsync(string key, string value)
        {
            DeviceStore.Use(FileName, c =>
            {
                c[key] = value;
                return (true, true);
            });
            return Task.CompletedTask;
        }

        /// <summary>Removes the key; true when it was stored.</summary>
        public static bool Remove(string key) =>
            DeviceStore.Use(FileName, c =>
            {
                var removed = c.Remove(key);
                return (removed, removed);
            });
    }
}
