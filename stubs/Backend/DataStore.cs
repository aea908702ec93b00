// Stands in for the app's servers: reads the made-up data they serve from data/*.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Backend
{
    /// <summary>
    /// The data files, read again whenever a file changes on disk. Values are resolved per request:
    /// an object of language texts (<c>{"de": "...", "en": "..."}</c>) becomes the text of the asked
    /// language, and a string <c>now</c>, <c>now-3d</c>, <c>now+2h</c> or <c>now-30m</c> becomes that UTC
    /// time, so the made-up items never go stale.
    /// </summary>
    public class DataStore
    {
        private static readonly Regex RelativeTime = new Regex(@"^now(?:([+-]\d+)([dhm]))?$", RegexOptions.Compiled);
        private readonly string _folder;
        private readonly Dictionary<string, (DateTime Modified, JsonNode Node)> _files = new Dictionary<string, (DateTime, JsonNode)>();

        /// <summary>Creates the store over the folder that holds the data files.</summary>
        public DataStore(string folder) => _folder = folder;

        /// <summary>Last write time (UTC) of the data file <paramref name="name"/>.json.</summary>
        public DateTime Modified(string name) =>
            File.GetLastWriteTimeUtc(Path.Combine(_folder, name + ".json"));

        /// <summary>The change token of a data file as sent in the LM header: its write time, digits only.</summary>
        public string Token(string name) =>
            Modified(name).ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);

        /// <summary>The items of a list file, resolved for <paramref name="language"/> (each free to be put elsewhere).</summary>
        public List<JsonObject> List(string name, string language = "de")
        {
            var array = (JsonArray)Document(name, language);
            var items = array.Select(item => (JsonObject)item).ToList();
            array.Clear();
            return items;
        }

        /// <summary>A data file as a fresh, resolved copy (callers may change it).</summary>
        public JsonNode Document(string name, string language = "de")
        {
            JsonNode raw;
            lock (_files)
            {
                var modified = Modified(name);
                if (!_files.TryGetValue(name, out var cached) || cached.Modified != modified)
                {
                    cached = (modified, JsonNode.Parse(File.ReadAllText(Path.Combine(_folder, name + ".json"))));
                    _files[name] = cached;
                }

                raw = cached.Node;
            }

            return Resolve(raw, (language ?? "de").ToLowerInvariant(), DateTime.UtcNow);
        }

        /// <summary>Formats a UTC time the way the data files and answers carry it.</summary>
        public static string FormatTime(DateTime utc) =>
            utc.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);

        private static JsonNode Resolve(JsonNode node, string language, DateTime now)
        {
            switch (node)
            {
                case JsonArray array:
                    return new JsonArray(array.Select(item => Resolve(item, language, now)).ToArray());
                case JsonObject obj when obj.Count > 0 && obj.All(p => (p.Key == "de" || p.Key == "en") && p.Value is JsonValue):
                    var text = obj[language] ?? obj["de"] ?? obj.First().Value;
                    return text?.DeepClone();
                case JsonObject obj:
                    var copy = new JsonObject();
                    foreach (var property in obj)
                    {
                        copy[property.Key] = Resolve(property.Value, language, now);
                    }

                    return copy;
                case JsonValue value when value.TryGetValue(out string s) && RelativeTime.Match(s) is { Success: true } match:
                    var amount = match.Groups[1].Success ? int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) : 0;
                    var time = match.Groups[2].Value switch
                    {
                        "d" => now.AddDays(amount),
                        "h" => now.AddHours(amount),
                        _ => now.AddMinutes(amount)
                    };
                    return JsonValue.Create(FormatTime(time));
                default:
                    return node?.DeepClone();
            }
        }
    }
}
