// Stands in for the app's servers: shared helpers for the JSON they answer with.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Backend
{
    /// <summary>Builds JSON answers and reads JSON bodies.</summary>
    public static class Json
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        /// <summary>A 200 answer with a top-level JSON array.</summary>
        public static IResult Array(IEnumerable<JsonNode> items) =>
            Node(new JsonArray(items.Select(item => item?.DeepClone()).ToArray()));

        /// <summary>A 200 answer with the given JSON value.</summary>
        public static IResult Node(JsonNode node)
        {
            return Results.Text(node?.ToJsonString(Options) ?? "null", "application/json; charset=utf-8");
        }

        /// <summary>The request body as JSON, or null when it is empty or not JSON.</summary>
        public static async Task<JsonNode> ReadAsync(HttpRequest request)
        {
            using var reader = new StreamReader(request.Body);
            var text = await reader.ReadToEndAsync();
            try
            {
                return string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>The text of a field, or null.</summary>
        public static string Text(this JsonNode node, string name) =>
            node?[name]?.ToString();

        /// <summary>The number of a field (read from a number or a numeric string), or null.</summary>
        public static double? Number(this JsonNode node, string name)
        {
            var text = node.Text(name);
            return double.TryParse(text, System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out var value) ? value : null;
        }
    }
}
