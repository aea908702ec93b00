// Stands in for the phone's key-value storage behind Xamarin.Essentials Preferences and SecureStorage.
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Xamarin.Essentials
{
    /// <summary>
    /// A small JSON file in the app's data folder, read and written whole under one lock.
    /// </summary>
    internal static class DeviceStore
    {
        private static readonly object _lock = new object();

        /// <summary>
        /// Runs <paramref name="action"/> on the file's content and writes it back when the action says so.
        /// </summary>
        internal static T Use<T>(string fileName, System.Func<JsonObject, (T Result, bool Changed)> action)
        {
            lock (_lock)
            {
                var path = Path.Combine(FileSystem.AppDataDirectory, fileName);
                var content = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)) as JsonObject : null;
                content ??= new JsonObject();
                var (result, changed) = action(content);
                if (changed)
                {
                    var temp = path + ".tmp";
                    File.WriteAllText(temp, content.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
                    File.Move(temp, path, true);
                }

                return result;
            }
        }
    }
}
