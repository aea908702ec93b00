// Stands in for the app's servers: the customer server (DiVi) with sign-in, bought products and wallet tickets.
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Backend
{
    /// <summary>
    /// Under <c>api/mobile/v17/</c>: <c>GET getCiamLoginUrl</c>, <c>POST login</c>, <c>POST loginWithLongTimeToken</c>,
    /// <c>GET getSoldProductsForCustomer?customerId=</c>, <c>POST createTicketPassbookDownloadToken</c>,
    /// <c>GET getCiamLogoutUrl</c>, <c>POST logout</c>. Calls after sign-in carry the raw session id in
    /// <c>Authorization</c>. Every answer is a 200 with <c>errorCode</c> (0 = done; 1 = not signed in,
    /// 3 = unknown sign-in code, 4 = other customer, 5 = unknown ticket) and <c>errorMessage</c>.
    /// </summary>
    public static class DiviEndpoints
    {
        private const string NotSignedIn = "Not signed in.", OtherCustomer = "The session belongs to another customer.";

        /// <summary>Maps the DiVi endpoints onto <paramref name="group"/>.</summary>
        public static void Map(RouteGroupBuilder group)
        {
            var api = group.MapGroup("api/mobile/v17");

            api.MapGet("getCiamLoginUrl", (HttpRequest request) =>
                Answer(0, null, new JsonObject { ["loginUrl"] = SignInEndpoints.LoginPageUrl(request, "divi") }));

            api.MapPost("login", async (HttpRequest request, SignInStore signIn, DataStore data) =>
            {
                var body = await Json.ReadAsync(request);
                if (!signIn.RedeemDiviCode(body.Text("ciamAuthorizeCode")))
                {
                    return Answer(3, "The sign-in code is not valid.");
                }

                var customer = data.Document("customer");
                var (session, longTime) = signIn.StartSession(customer.Text("customerId"), body.Text("createLongTimeToken") == "true");
                return Answer(0, null, new JsonObject
                {
                    ["customerId"] = customer.Text("customerId"),
                    ["longTimeToken"] = longTime,
                    ["preferredLanguage"] = customer.Text("preferredLanguage"),
                    ["sessionId"] = session
                });
            });

            api.MapPost("loginWithLongTimeToken", async (HttpRequest request, SignInStore signIn) =>
            {
                var body = await Json.ReadAsync(request);
                return signIn.Renew(body.Text("customerId"), body.Text("longTimeToken")) is { } renewed
                    ? Answer(0, null, new JsonObject
                    {
                        ["longTimeToken"] = renewed.LongTimeToken,
                        ["sessionId"] = renewed.SessionId,
                        ["customerId"] = body.Text("customerId")
                    })
                    : Answer(1, "The long-time token is not valid.");
            });

            api.MapGet("getSoldProductsForCustomer", (HttpRequest request, SignInStore signIn, DataStore data) =>
            {
                var customerId = signIn.CustomerOf(request.Headers.Authorization);
                if (customerId == null || customerId != request.Query["customerId"])
                {
                    return Answer(customerId == null ? 1 : 4, customerId == null ? NotSignedIn : OtherCustomer,
                        new JsonObject { ["soldProducts"] = new JsonArray(), ["postPayConfigurations"] = new JsonArray() });
                }

                var english = string.Equals(request.Query["language"], "EN", StringComparison.OrdinalIgnoreCase);
                var customer = (JsonObject)data.Document("customer", request.Query["language"]);
                foreach (var product in (JsonArray)customer["soldProducts"])
                {
                    product["status"] = Status(product, english);
                }

                customer["postPayConfigurations"] ??= new JsonArray();
                return Answer(0, null, customer);
            });

            api.MapPost("createTicketPassbookDownloadToken", async (HttpRequest request, SignInStore signIn, DataStore data) =>
            {
                var body = await Json.ReadAsync(request);
                var customerId = signIn.CustomerOf(request.Headers.Authorization);
                var ticketId = body.Text("ticketId");
                if (customerId == null || customerId != body.Text("customerId"))
                {
                    return Answer(customerId == null ? 1 : 4, customerId == null ? NotSignedIn : OtherCustomer);
                }

                if (ticketId == null || ((JsonArray)data.Document("customer")["soldProducts"]).All(p => p.Text("ticketId") != ticketId))
                {
                    return Answer(5, "Unknown ticket.");
                }

                // A new token each time: the app refuses a download whose token equals the previous one.
                var token = Guid.NewGuid().ToString("N");
                return Answer(0, null, new JsonObject
                {
                    ["url"] = $"api/mobile/v17/passbook?ticketId={ticketId}&token={token}",
                    ["token"] = token,
                    ["id"] = ticketId
                });
            });

            api.MapGet("getCiamLogoutUrl", (HttpRequest request, SignInStore signIn) =>
                signIn.CustomerOf(request.Headers.Authorization) == null
                    ? Answer(1, NotSignedIn, new JsonObject { ["logoutUrl"] = null, ["ciamLogoutRequired"] = false })
                    : Answer(0, null, new JsonObject { ["logoutUrl"] = SignInEndpoints.LogoutPageUrl(request), ["ciamLogoutRequired"] = true }));

            api.MapPost("logout", async (HttpRequest request, SignInStore signIn) =>
            {
                var body = await Json.ReadAsync(request);
                return signIn.EndSession(request.Headers.Authorization, body.Text("longTimeToken")) ? Answer(0, null) : Answer(1, NotSignedIn);
            });
        }

        /// <summary>The product's state at this moment, from its cancellation and validity dates.</summary>
        private static string Status(JsonNode product, bool english)
        {
            static DateTime? Time(string text) =>
                DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out var time) ? time : null;
            var now = DateTime.UtcNow;
            return product.Text("isCancelled") == "true" ? english ? "Cancelled" : "Storniert"
                : Time(product.Text("validFrom")) > now ? english ? "Not yet valid" : "Noch nicht gültig"
                : Time(product.Text("validTo")) < now ? english ? "Expired" : "Abgelaufen"
                : english ? "Valid" : "Gültig";
        }

        private static IResult Answer(int errorCode, string errorMessage, JsonObject body = null)
        {
            body ??= new JsonObject();
            body["errorCode"] = errorCode;
            body["errorMessage"] = errorMessage;
            return Json.Node(body);
        }
    }
}
