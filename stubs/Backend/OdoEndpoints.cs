// Stands in for the app's servers: the road data server (Odo), its lists and push definition reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Backend
{
    /// <summary>
    /// <c>GET resource/001/json/{list}?language=de[&amp;lastModified=TOKEN]</c>: a JSON array of the list's
    /// items with the change token in the <c>LM</c> header, or 304 when the token (or If-Modified-Since)
    /// is not older than the data; other query names filter the items by that field
    /// (<c>road_id=1</c>, <c>id=a,b</c>); traffic messages carry their update time as Vienna time. <c>GET online/001/json/pushdefinitionenproc|pushstreetproc?parameter=push_id=X</c>
    /// (or <c>route_id=X</c>): the push definitions stored through Odin.
    /// </summary>
    public static class OdoEndpoints
    {
        /// <summary>The list names of the app's client mapped to their data files.</summary>
        public static readonly IReadOnlyDictionary<string, string> Lists = new Dictionary<string, string>
        {
            ["roads"] = "roads",
            ["junctions"] = "junctions",
            ["webcams"] = "webcams",
            ["echargingstations"] = "charging-stations",
            ["parkingstaticall"] = "rest-areas",
            ["truckparkinginfo"] = "truck-parking",
            ["pointsofsale"] = "sales-locations",
            ["parkdrive"] = "park-and-drive",
            ["trafficmessages2"] = "traffic",
            ["verlustzeiten"] = "delays",
            ["roadworks2"] = "roadworks",
            ["fenrevonews"] = "news",
            ["traveltimes"] = "travel-times",
            ["vinfotile"] = "notices"
        };

        /// <summary>Maps the Odo endpoints onto <paramref name="group"/>.</summary>
        public static void Map(RouteGroupBuilder group)
        {
            group.MapGet("resource/001/json/{list}", (string list, HttpContext context, DataStore data) =>
            {
                if (!Lists.TryGetValue(list, out var file))
                {
                    return Results.NotFound();
                }

                var request = context.Request;
                var token = data.Token(file);
                var modified = data.Modified(file);
                context.Response.Headers["LM"] = token;
                context.Response.Headers.LastModified = modified.ToString("R", CultureInfo.InvariantCulture);

                string sent = request.Query["lastModified"];
                if (!string.IsNullOrEmpty(sent) && string.CompareOrdinal(sent, token) >= 0)
                {
                    return Results.StatusCode(StatusCodes.Status304NotModified);
                }

                var since = request.GetTypedHeaders().IfModifiedSince;
                if (since.HasValue && since.Value.UtcDateTime >= modified.AddTicks(-(modified.Ticks % TimeSpan.TicksPerSecond)))
                {
                    return Results.StatusCode(StatusCodes.Status304NotModified);
                }

                IEnumerable<JsonObject> items = data.List(file, request.Query["language"]);
                foreach (var filter in request.Query.Where(q => q.Key is not ("language" or "lastModified")))
                {
                    var wanted = filter.Value.ToString().Split(',');
                    items = items.Where(item => wanted.Contains(item[filter.Key]?.ToString()));
                }

                if (list == "trafficmessages2")
                {
                    // The app reads a traffic message's update time as Vienna time, "yyyy-MM-dd HH:mm:ss".
                    items = items.Select(item => ViennaTime(item, "updatetime"));
                }

                return Json.Array(items);
            });

            group.MapGet("online/001/json/pushdefinitionenproc", (HttpRequest request, PushStore store) =>
                ReadPushDefinitions(request, store, false));
            group.MapGet("online/001/json/pushstreetproc", (HttpRequest request, PushStore store) =>
                ReadPushDefinitions(request, store, true));
        }

        /// <summary>Writes the UTC time in <paramref name="field"/> as Vienna time, <c>yyyy-MM-dd HH:mm:ss</c>.</summary>
        private static JsonObject ViennaTime(JsonObject item, string field)
        {
            if (DateTime.TryParse(item[field]?.ToString(), CultureInfo.InvariantCulture,
                    DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var utc))
            {
                var vienna = TimeZoneInfo.ConvertTimeFromUtc(utc, TimeZoneInfo.FindSystemTimeZoneById("Europe/Vienna"));
                item[field] = vienna.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }

            return item;
        }

        /// <summary>The <c>parameter</c> query holds one <c>name=value</c> pair, e.g. <c>push_id=abc</c>.</summary>
        private static IResult ReadPushDefinitions(HttpRequest request, PushStore store, bool highway)
        {
            var parameter = request.Query["parameter"].ToString();
            var separator = parameter.IndexOf('=');
            if (separator <= 0 || !(parameter.StartsWith("push_id=") || parameter.StartsWith("route_id=")))
            {
                return Results.BadRequest();
            }

            return Json.Array(store.Read(highway, parameter[..separator], parameter[(separator + 1)..]));
        }
    }
}
