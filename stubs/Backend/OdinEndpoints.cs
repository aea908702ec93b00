// Stands in for the app's servers: the push server (Odin), device registration and definition writes.
using System;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Backend
{
    /// <summary>
    /// <c>POST push/install</c>, <c>PUT pushdefinition</c>, <c>PUT pushdefinition/v3</c>,
    /// <c>DELETE pushdefinition/{pushId}/{definitionId}</c> and <c>DELETE pushdefinition/v3/{pushId}/{definitionId}</c>.
    /// </summary>
    public static class OdinEndpoints
    {
        /// <summary>How long a registration (and so its definitions) stays valid.</summary>
        public static readonly TimeSpan Validity = TimeSpan.FromDays(90);

        /// <summary>Maps the Odin endpoints onto <paramref name="group"/>.</summary>
        public static void Map(RouteGroupBuilder group)
        {
            group.MapPost("push/install", async (HttpRequest request, PushStore store) =>
            {
                var body = await Json.ReadAsync(request);
                var deviceId = body.Text("device_id");
                if (string.IsNullOrEmpty(deviceId))
                {
                    return Json.Node(new JsonObject
                    {
                        ["is_successful"] = false,
                        ["installation_id"] = null,
                        ["expiration_time"] = null,
                        ["error_message"] = "device_id is missing"
                    });
                }

                return Json.Node(new JsonObject
                {
                    ["is_successful"] = true,
                    ["installation_id"] = store.Install(body.Text("installation_id"), deviceId),
                    ["expiration_time"] = DataStore.FormatTime(DateTime.UtcNow + Validity),
                    ["error_message"] = null
                });
            });

            group.MapPut("pushdefinition", (HttpRequest request, PushStore store) => WriteAsync(request, store, false));
            group.MapPut("pushdefinition/v3", (HttpRequest request, PushStore store) => WriteAsync(request, store, true));
            group.MapDelete("pushdefinition/{pushId}/{definitionId:int}", (string pushId, int definitionId, PushStore store) =>
                store.Delete(false, pushId, definitionId) ? Json.Node(new JsonObject()) : Results.NotFound());
            group.MapDelete("pushdefinition/v3/{pushId}/{definitionId:int}", (string pushId, int definitionId, PushStore store) =>
                store.Delete(true, pushId, definitionId) ? Json.Node(new JsonObject()) : Results.NotFound());
        }

        private static async Task<IResult> WriteAsync(HttpRequest request, PushStore store, bool highway)
        {
            if (await Json.ReadAsync(request) is not JsonObject definition || string.IsNullOrEmpty(definition.Text("push_id")))
            {
                return Results.BadRequest();
            }

            var (action, id) = store.Write(highway, definition);
            return Json.Node(new JsonObject { ["action"] = action, ["definition_id"] = id });
        }
    }
}
