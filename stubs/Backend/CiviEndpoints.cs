// Stands in for the app's servers: the account server (CiVi) with the user's destinations, routes and favourite webcams.
using System;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Backend
{
    /// <summary>
    /// <c>GET logoutapp</c> (ends the sign-in; with <c>startLoginFlowAfterLogout=true</c> it redirects to the
    /// sign-in page), <c>GET getloginstatus</c>, and <c>GET|POST api/destinations</c>, <c>api/routes</c>,
    /// <c>api/favorites</c> (a POST replaces the whole list). All but logoutapp need
    /// <c>Authorization: MobileApi TOKEN</c> with a token from the sign-in page, else 401.
    /// </summary>
    public static class CiviEndpoints
    {
        /// <summary>Maps the CiVi endpoints onto <paramref name="group"/>.</summary>
        public static void Map(RouteGroupBuilder group)
        {
            group.MapGet("logoutapp", (HttpRequest request, SignInStore signIn) =>
            {
                signIn.RevokeCivi(request.Headers.Authorization);
                if (string.Equals(request.Query["startLoginFlowAfterLogout"], "true", StringComparison.OrdinalIgnoreCase))
                {
                    return Results.Redirect(SignInEndpoints.LoginPageUrl(request, "civi"));
                }

                return Json.Node(new JsonObject());
            });

            group.MapGet("getloginstatus", (HttpRequest request, SignInStore signIn) =>
                signIn.IsCiviAuthorized(request.Headers.Authorization)
                    ? Json.Node(JsonValue.Create("signed-in"))
                    : Results.StatusCode(StatusCodes.Status401Unauthorized));

            foreach (var kind in new[] { "destinations", "routes", "favorites" })
            {
                group.MapGet("api/" + kind, (HttpRequest request, SignInStore signIn, AccountStore account) =>
                    signIn.IsCiviAuthorized(request.Headers.Authorization)
                        ? Json.Node(account.Get(kind))
                        : Results.StatusCode(StatusCodes.Status401Unauthorized));

                group.MapPost("api/" + kind, async (HttpRequest request, SignInStore signIn, AccountStore account) =>
                {
                    if (!signIn.IsCiviAuthorized(request.Headers.Authorization))
                    {
                        return Results.StatusCode(StatusCodes.Status401Unauthorized);
                    }

                    if (await Json.ReadAsync(request) is not JsonArray items)
                    {
                        return Results.BadRequest();
                    }

                    account.Set(kind, items);
                    return Json.Node(new JsonObject());
                });
            }
        }
    }
}
