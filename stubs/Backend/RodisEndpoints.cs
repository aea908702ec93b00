// Stands in for the app's servers: the routing server (Rodis), reached at the road data server's v2/rodis.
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
    /// <c>POST v2/rodis</c> with <c>{"api": ..., "query": "language=DE&amp;...&amp;client=App2"}</c>:
    /// <c>location</c> (<c>name=</c>: places, junctions and rest areas whose name holds every word),
    /// <c>App/Address</c> (<c>latitude=&amp;longitude=</c>: the nearest place or junction) and
    /// <c>App/Trip</c> (<c>TravelType=&amp;OriginLatitude=&amp;OriginLongitude=&amp;DestinationLatitude=&amp;DestinationLongitude=</c>:
    /// a route along the junctions of the road data, see <see cref="RoutePlanner"/>).
    /// </summary>
    public static class RodisEndpoints
    {
        /// <summary>Maps the Rodis endpoint onto <paramref name="group"/>.</summary>
        public static void Map(RouteGroupBuilder group)
        {
            group.MapPost("v2/rodis", async (HttpRequest request, DataStore data) =>
            {
                var body = await Json.ReadAsync(request);
                var query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var pair in (body.Text("query") ?? string.Empty).Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    var separator = pair.IndexOf('=');
                    query[separator < 0 ? pair : pair[..separator]] = separator < 0 ? string.Empty : pair[(separator + 1)..];
                }

                var planner = new RoutePlanner(data, query.GetValueOrDefault("language"));
                double? Number(string name) =>
                    double.TryParse(query.GetValueOrDefault(name), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : null;

                switch (body.Text("api"))
                {
                    case "location" when !string.IsNullOrWhiteSpace(query.GetValueOrDefault("name")):
                        return Json.Array(planner.Find(query["name"]));
                    case "App/Address" when Number("latitude") is { } lat && Number("longitude") is { } lon:
                        return Json.Node(planner.Address(lat, lon));
                    case "App/Trip" when Number("OriginLatitude") is { } fromLat && Number("OriginLongitude") is { } fromLon &&
                                         Number("DestinationLatitude") is { } toLat && Number("DestinationLongitude") is { } toLon:
                        var travelType = (int)(Number("TravelType") ?? 1);
                        return Json.Array(new[] { planner.Trip(travelType, fromLat, fromLon, toLat, toLon) });
                    default:
                        return Results.BadRequest("unknown api or missing parameters");
                }
            });
        }
    }

    /// <summary>
    /// Finds places and routes in the road data. The road network is the junctions of each road,
    /// joined in kilometre order, plus links between junctions of different roads less than 15 km
    /// apart; origin and destination join their two nearest junctions. A car trip takes the quickest
    /// way through it (100 km/h on roads, 60 on links, 50 off the network, or straight on when that
    /// is quicker), and so does a lorry trip; other travel types go straight at their own speed. The trip carries the traffic
    /// messages, rest areas (the electric ones also as charging stations), webcams and toll stations on its road sections, and the delays of those
    /// messages.
    /// </summary>
    public class RoutePlanner
    {
        private const double RoadSpeed = 100, LinkSpeed = 60, AccessSpeed = 50, Detour = 1.3, LinkKm = 15;
        private readonly DataStore _data;
        private readonly string _language;
        private readonly List<JsonObject> _junctions;
        private readonly List<JsonObject> _places;

        /// <summary>Reads the road data for one request in <paramref name="language"/>.</summary>
        public RoutePlanner(DataStore data, string language)
        {
            _data = data;
            _language = (language ?? "de").ToLowerInvariant();
            _junctions = data.List("junctions", _language);
            _places = data.List("places", _language);
        }

        /// <summary>Locations whose name holds every word of <paramref name="text"/>, those starting with it first.</summary>
        public IEnumerable<JsonNode> Find(string text)
        {
            var words = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            return Candidates().Concat(_data.List("rest-areas", _language).Select(r => (Id: r.Text("id"), Name: r.Text("name"), Lat: Lat(r), Lon: Lon(r), Type: 2)))
                .Where(c => c.Name != null && words.All(w => c.Name.Contains(w, StringComparison.OrdinalIgnoreCase)))
                .OrderBy(c => c.Name.StartsWith(text, StringComparison.OrdinalIgnoreCase) ? 0 : 1)
                .ThenBy(c => c.Name, StringComparer.OrdinalIgnoreCase)
                .Take(10)
                .Select(c => (JsonNode)new JsonObject { ["id"] = c.Id, ["name"] = c.Name, ["latitude"] = c.Lat, ["longitude"] = c.Lon });
        }

        /// <summary>The nearest place (type 1, Address) or junction within 2 km (type 2, Highway); type 0 when there is none.</summary>
        public JsonObject Address(double lat, double lon)
        {
            var (found, meters) = Candidates().Select(c => (c, Meters: Distance(lat, lon, c.Lat, c.Lon)))
                .Where(c => c.c.Type == 1 || c.Meters < 2000).OrderBy(c => c.Meters).FirstOrDefault();
            return new JsonObject
            {
                ["distance"] = Math.Round(meters),
                ["latitude"] = found.Name == null ? lat : found.Lat,
                ["longitude"] = found.Name == null ? lon : found.Lon,
                ["name"] = found.Name,
                ["type"] = found.Type
            };
        }

        private IEnumerable<(string Id, string Name, double Lat, double Lon, int Type)> Candidates() =>
            _places.Select(p => (p.Text("id"), p.Text("name"), Lat(p), Lon(p), 1))
                .Concat(_junctions.Select(j => ($"junction-{j.Text("road_id")}-{j.Text("km")}", $"{j.Text("road")} {j.Text("junction_name")}", Lat(j), Lon(j), 2)));

        /// <summary>The trip from origin to destination for the travel type (0 Unknown, 1 Car, 2 PublicTransport, 3 Bicycle, 4 Walk, 5 Lorry).</summary>
        public JsonObject Trip(int travelType, double fromLat, double fromLon, double toLat, double toLon)
        {
            var count = _junctions.Count;
            var points = _junctions.Select(j => (Lat: Lat(j), Lon: Lon(j))).Append((fromLat, fromLon)).Append((toLat, toLon)).ToList();
            var edges = points.Select(_ => new List<(int To, double Meters, double Speed)>()).ToList();
            void Join(int a, int b, double meters, double speed, bool both = true)
            {
                edges[a].Add((b, meters, speed));
                if (both) edges[b].Add((a, meters, speed));
            }

            var speed = travelType switch { 2 => 45.0, 3 => 16.0, 4 => 5.0, _ => AccessSpeed };
            Join(count, count + 1, Straight(count, count + 1, points), speed, false);
            if (travelType is 0 or 1 or 5)
            {
                foreach (var road in Enumerable.Range(0, count).GroupBy(i => _junctions[i].Text("road_id")))
                {
                    var ordered = road.OrderBy(i => Km(_junctions[i])).ToList();
                    for (var i = 1; i < ordered.Count; i++)
                        Join(ordered[i - 1], ordered[i], Math.Abs(Km(_junctions[ordered[i]]) - Km(_junctions[ordered[i - 1]])) * 1000, RoadSpeed);
                }

                for (var a = 0; a < count; a++)
                    for (var b = a + 1; b < count; b++)
                        if (_junctions[a].Text("road_id") != _junctions[b].Text("road_id") && Straight(a, b, points) < LinkKm * 1000 * Detour)
                            Join(a, b, Straight(a, b, points), LinkSpeed);

                foreach (var near in Enumerable.Range(0, count).OrderBy(i => Straight(i, count, points)).Take(2))
                    Join(count, near, Straight(count, near, points), AccessSpeed, false);
                foreach (var near in Enumerable.Range(0, count).OrderBy(i => Straight(i, count + 1, points)).Take(2))
                    Join(near, count + 1, Straight(near, count + 1, points), AccessSpeed, false);
            }

            var path = Quickest(edges, count, count + 1, out var seconds, out var meters);
            return Describe(travelType == 0 ? 1 : travelType, path, points, seconds, meters);
        }

        private JsonObject Describe(int travelType, List<int> path, List<(double Lat, double Lon)> points, double seconds, double meters)
        {
            var roads = _data.List("roads", _language).ToDictionary(r => r.Text("road_id"));
            var delays = _data.List("delays", _language).Where(d => d.Text("id") != null).ToDictionary(d => d.Text("id"), d => d.Number("verlustzeit_min") ?? 0);
            var traffic = _data.List("traffic", _language);
            var stations = _data.List("rest-areas", _language).Select(ToMotorwayStation)
                .Concat(_data.List("rest-areas", _language).Select(ToMotorwayStation).Where(area => area.Text("electric") == "true").Select(ToChargingStation))
                .Concat(_data.List("webcams", _language).Select(w => { w["type"] = "Webcam"; return w; })).ToList();
            var tolls = _data.List("toll-stations", _language);
            JsonArray sections = new(), links = new(), events = new(), pois = new(), tollStations = new();
            var tollRequired = false;
            var delayMinutes = 0.0;
            var stops = path.Select(i => i < _junctions.Count ? _junctions[i] : null).ToList();

            // Each run of consecutive junctions of one road is a road section.
            for (var start = 0; start < stops.Count - 1; start++)
            {
                var roadId = stops[start]?.Text("road_id");
                var end = start;
                while (roadId != null && end + 1 < stops.Count && stops[end + 1]?.Text("road_id") == roadId)
                    end++;
                if (end == start)
                    continue;

                double fromKm = Km(stops[start]), toKm = Km(stops[end]);
                var direction = toKm >= fromKm ? "1" : "2";
                bool On(JsonObject item, string km = "km") => item.Text("road_id") == roadId && item.Number(km) is { } at &&
                    at >= Math.Min(fromKm, toKm) && at <= Math.Max(fromKm, toKm) && (item.Text("direction") is not ("1" or "2") || item.Text("direction") == direction);

                tollRequired |= roads.TryGetValue(roadId, out var road) && road.Text("is_highway") == "true" && road.Text("country_code") == "AT";
                sections.Add(new JsonObject { ["road"] = stops[start].Text("road"), ["direction"] = direction, ["from_km"] = fromKm, ["to_km"] = toKm });
                for (var i = start; i < end; i++)
                    links.Add($"gip-{roadId}-{Km(stops[i])}-{Km(stops[i + 1])}");
                foreach (var message in traffic.Where(t => On(t, "km_from") || On(t, "km_to")))
                {
                    delayMinutes += delays.GetValueOrDefault(message.Text("event_am_id") ?? string.Empty);
                    events.Add(new JsonObject
                    {
                        ["message_type"] = message.Text("type_event"),
                        ["name"] = message.Text("event_txt"),
                        ["description"] = message.Text("message_txt"),
                        ["location"] = new JsonObject { ["latitude"] = message.Number("km_from_latitude"), ["longitude"] = message.Number("km_from_longitude") }
                    });
                }

                foreach (var station in stations.Where(item => On(item)))
                    pois.Add(station.DeepClone());
                foreach (var toll in tolls.Where(t => On(t)))
                    tollStations.Add(new JsonObject { ["id"] = toll.Number("id"), ["route_id"] = toll.Text("route_id") });
                start = end - 1;
            }

            var departure = DateTime.UtcNow;
            var coordinates = path.Select(i => points[i]).ToList();
            JsonArray Coordinates(string lat, string lon) => new(coordinates.Select(c => (JsonNode)new JsonObject { [lat] = c.Lat, [lon] = c.Lon }).ToArray());
            return new JsonObject
            {
                ["expected_delay"] = TimeSpan.FromMinutes(delayMinutes).ToString("c"),
                ["toll_required"] = tollRequired,
                ["legs"] = new JsonArray(new JsonObject
                {
                    ["departure_time"] = DataStore.FormatTime(departure),
                    ["arrival_time"] = DataStore.FormatTime(departure.AddSeconds(seconds).AddMinutes(delayMinutes)),
                    ["coordinates"] = Coordinates("latitude", "longitude"),
                    ["origin"] = Stop(coordinates[0]),
                    ["destination"] = Stop(coordinates[^1]),
                    ["events"] = events,
                    ["length_in_meters"] = Math.Round(meters),
                    ["points_of_interest"] = pois,
                    ["travel_type"] = travelType
                }),
                ["original_route_coordinates"] = Coordinates("Latitude", "Longitude"),
                ["original_route_gip_link_ids"] = links,
                ["road_sections"] = sections,
                ["toll_stations"] = tollStations,
                ["travel_time"] = TimeSpan.FromSeconds(Math.Round(seconds)).ToString("c")
            };
        }

        /// <summary>A rest area in the shape of a trip's motorway station point.</summary>
        private static JsonObject ToMotorwayStation(JsonObject area)
        {
            area["type2"] = area["type"]?.DeepClone();
            area["type"] = "MotorwayStation";
            area["electric50_kw"] = area["electric_50_kw"]?.DeepClone();
            area["electric_above50_kw"] = area["electric_above_50_kw"]?.DeepClone();
            area["electric"] = area["electric"]?.GetValue<bool>() == true;
            return area;
        }

        /// <summary>An electric rest area in the shape of a trip's charging station point.</summary>
        private static JsonObject ToChargingStation(JsonObject station)
        {
            station["type"] = "ChargingStation";
            return station;
        }

        private JsonObject Stop((double Lat, double Lon) point) => new JsonObject
        {
            ["name"] = Address(point.Lat, point.Lon).Text("name"),
            ["coordinates"] = new JsonObject { ["latitude"] = point.Lat, ["longitude"] = point.Lon }
        };

        /// <summary>Dijkstra over travel time; returns the node path and its seconds and metres.</summary>
        private static List<int> Quickest(List<List<(int To, double Meters, double Speed)>> edges, int from, int to, out double seconds, out double meters)
        {
            var time = edges.Select(_ => double.MaxValue).ToArray();
            var length = new double[edges.Count];
            var previous = edges.Select(_ => -1).ToArray();
            var done = new bool[edges.Count];
            time[from] = 0;
            for (var node = from; node >= 0 && node != to; node = Enumerable.Range(0, edges.Count).Where(i => !done[i] && time[i] < double.MaxValue).DefaultIfEmpty(-1).MinBy(i => i < 0 ? 0 : time[i]))
            {
                done[node] = true;
                foreach (var (next, edgeMeters, speed) in edges[node])
                {
                    var arrival = time[node] + edgeMeters / (speed / 3.6);
                    if (!done[next] && arrival < time[next])
                    {
                        time[next] = arrival;
                        length[next] = length[node] + edgeMeters;
                        previous[next] = node;
                    }
                }
            }

            seconds = time[to];
            meters = length[to];
            var path = new List<int>();
            for (var node = to; node >= 0; node = previous[node])
                path.Insert(0, node);
            return path;
        }

        private static double Straight(int a, int b, List<(double Lat, double Lon)> points) =>
            Distance(points[a].Lat, points[a].Lon, points[b].Lat, points[b].Lon) * Detour;

        /// <summary>Great-circle distance in metres.</summary>
        public static double Distance(double lat1, double lon1, double lat2, double lon2)
        {
            const double toRadians = Math.PI / 180;
            var dLat = (lat2 - lat1) * toRadians;
            var dLon = (lon2 - lon1) * toRadians;
            var h = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1 * toRadians) * Math.Cos(lat2 * toRadians) * Math.Pow(Math.Sin(dLon / 2), 2);
            return 2 * 6371000 * Math.Asin(Math.Sqrt(h));
        }

        private static double Km(JsonObject item) => item.Number("km") ?? 0;

        private static double Lat(JsonObject item) => item.Number("latitude") ?? item.Number("latitutde") ?? item.Number("wgs84_lat") ?? 0;

        private static double Lon(JsonObject item) => item.Number("longitude") ?? item.Number("wgs84_lon") ?? 0;
    }
}
