// Stands in for the app's servers: the status banner server (EmergencyInfo) and the analytics collector (Matomo).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Logging;

namespace Backend
{
    /// <summary>
    /// EmergencyInfo: <c>GET getStatus.json</c>, one object <c>{platform, status, text, title, type, url}</c>
    /// where <c>status</c> is <c>nok</c> (banner shown) while the notice of data/emergency.json is within
    /// its <c>activeFrom</c>/<c>activeTo</c> window (UTC times as the data files write them), else <c>ok</c>. Matomo: any GET or POST under its
    /// prefix is recorded as a hit and answered with 200.
    /// </summary>
    public static class StatusEndpoints
    {
        /// <summary>Maps the EmergencyInfo endpoint onto <paramref name="emergency"/> and the tracking endpoint onto <paramref name="matomo"/>.</summary>
        public static void Map(RouteGroupBuilder emergency, RouteGroupBuilder matomo)
        {
            emergency.MapGet("getStatus.json", (HttpRequest request, DataStore data) =>
            {
                var notice = data.Document("emergency", request.Query["language"]);
                var now = DataStore.FormatTime(DateTime.UtcNow);
                var active = string.CompareOrdinal(notice.Text("activeFrom") ?? "", now) <= 0 &&
                             string.CompareOrdinal(now, notice.Text("activeTo") ?? "9") < 0;
                return Json.Node(new JsonObject
                {
                    ["platform"] = notice.Text("platform") ?? "all",
                    ["status"] = active ? "nok" : "ok",
                    ["text"] = notice.Text("text"),
                    ["title"] = notice.Text("title"),
                    ["type"] = notice.Text("type"),
                    ["url"] = notice.Text("url")
                });
            });

            matomo.MapMethods("{**path}", new[] { "GET", "POST" }, async (HttpRequest request, MatomoStore store, ILoggerFactory logs) =>
            {
                using var reader = new StreamReader(request.Body);
                var hit = store.Record(request.Method, request.Path + request.QueryString, await reader.ReadToEndAsync());
                logs.CreateLogger("Matomo").LogInformation("Tracking hit {Number}: {Method} {Target} {Body}",
                    hit.Number, hit.Method, hit.Target, hit.Body);
                return Json.Node(new JsonObject { ["status"] = "success", ["tracked"] = hit.Number });
            });
        }
    }

    /// <summary>The tracking hits received, in order (kept in memory).</summary>
    public class MatomoStore
    {
        private readonly ConcurrentQueue<MatomoHit> _hits = new ConcurrentQueue<MatomoHit>();
        private int _count;

        /// <summary>A copy of the hits received so far.</summary>
        public IReadOnlyList<MatomoHit> Hits => _hits.ToArray();

        /// <summary>Records one hit and returns it.</summary>
        public MatomoHit Record(string method, string target, string body)
        {
            var hit = new MatomoHit(Interlocked.Increment(ref _count), method, target, body, DateTime.UtcNow);
            _hits.Enqueue(hit);
            return hit;
        }
    }

    /// <summary>One tracking hit: its number, HTTP method, path with query, body and arrival time.</summary>
    public record MatomoHit(int Number, string Method, string Target, string Body, DateTime Received);
}
