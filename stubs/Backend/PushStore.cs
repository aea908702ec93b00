// Stands in for the app's servers: the push definitions and device installations the push server keeps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Backend
{
    /// <summary>
    /// Push definitions written through Odin and read back through Odo, held in memory. Route
    /// definitions carry <c>relevant_gip_links</c> when written and <c>gip_link_list</c> (joined by "|")
    /// when read; highway definitions (v3) are kept apart.
    /// </summary>
    public class PushStore
    {
        private readonly Dictionary<int, (bool Highway, JsonObject Definition)> _definitions = new Dictionary<int, (bool, JsonObject)>();
        private readonly Dictionary<string, string> _installations = new Dictionary<string, string>();
        private int _nextId = 1000;

        /// <summary>Registers a device: a known installation id is kept, otherwise a new one is made.</summary>
        public string Install(string installationId, string deviceToken)
        {
            lock (_definitions)
            {
                installationId = installationId != null && _installations.ContainsKey(installationId)
                    ? installationId
                    : "inst-" + Guid.NewGuid().ToString("N")[..12];
                _installations[installationId] = deviceToken;
                return installationId;
            }
        }

        /// <summary>
        /// Stores a definition: one with a known <c>definition_id</c> of the same kind is replaced
        /// ("update"), any other is inserted under its free id or a new one ("insert").
        /// </summary>
        public (string Action, int Id) Write(bool highway, JsonObject definition)
        {
            lock (_definitions)
            {
                var id = (int?)definition.Number("definition_id");
                var known = id.HasValue && _definitions.TryGetValue(id.Value, out var stored) && stored.Highway == highway;
                id = known || (id.HasValue && !_definitions.ContainsKey(id.Value)) ? id : _nextId;
                _nextId = Math.Max(_nextId, id.Value + 1);
                definition["definition_id"] = id.Value;
                _definitions[id.Value] = (highway, definition);
                return (known ? "update" : "insert", id.Value);
            }
        }

        /// <summary>Deletes the definition if it exists, is of that kind and belongs to <paramref name="pushId"/>.</summary>
        public bool Delete(bool highway, string pushId, int definitionId)
        {
            lock (_definitions)
            {
                return _definitions.TryGetValue(definitionId, out var stored) && stored.Highway == highway &&
                       stored.Definition.Text("push_id") == pushId && _definitions.Remove(definitionId);
            }
        }

        /// <summary>The definitions of that kind whose field <paramref name="name"/> equals <paramref name="value"/>, in read form.</summary>
        public IEnumerable<JsonNode> Read(bool highway, string name, string value)
        {
            lock (_definitions)
            {
                return _definitions.Values
                    .Where(stored => stored.Highway == highway && stored.Definition.Text(name) == value)
                    .Select(stored => highway ? stored.Definition.DeepClone() : ToRead(stored.Definition))
                    .ToList();
            }
        }

        private static JsonNode ToRead(JsonObject definition)
        {
            var read = (JsonObject)definition.DeepClone();
            var links = read["relevant_gip_links"] as JsonArray;
            read.Remove("relevant_gip_links");
            read["gip_link_list"] = links == null ? null : string.Join("|", links.Select(link => link?.ToString()));
            return read;
        }
    }
}
