// Stands in for the app's servers: the browser sign-in and sign-out pages of the account and customer servers.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Backend
{
    /// <summary>
    /// <c>GET authorize?client=civi|divi[&amp;redirect_uri=CALLBACK]</c> signs in at once and redirects (302)
    /// to the callback (default <c>unterwegs://</c>, also read from <c>callback</c>) with
    /// <c>mobileToken=TOKEN</c>; <c>GET logout[?redirect_uri=CALLBACK]</c> redirects to the callback with
    /// <c>isError=0</c>.
    /// </summary>
    public static class SignInEndpoints
    {
        /// <summary>The app's callback when the request names none.</summary>
        public const string DefaultCallback = "unterwegs://";

        /// <summary>Maps the sign-in pages onto <paramref name="group"/>.</summary>
        public static void Map(RouteGroupBuilder group)
        {
            group.MapGet("authorize", (HttpRequest request, SignInStore signIn) =>
            {
                string client = request.Query["client"];
                if (client != "civi" && client != "divi")
                {
                    return Results.BadRequest("client must be civi or divi");
                }

                return Results.Redirect(WithQuery(Callback(request), "mobileToken=" + signIn.Issue(client)));
            });

            group.MapGet("logout", (HttpRequest request) => Results.Redirect(WithQuery(Callback(request), "isError=0")));
        }

        /// <summary>The absolute address of the sign-in page for <paramref name="client"/> on this server.</summary>
        public static string LoginPageUrl(HttpRequest request, string client) =>
            $"{request.Scheme}://{request.Host}{request.PathBase}/login/authorize?client={client}" +
                   $"&language={request.Query["language"]}&redirect_uri={DefaultCallback}";

        /// <summary>The absolute address of the sign-out page on this server.</summary>
        public static string LogoutPageUrl(HttpRequest request) =>
            $"{request.Scheme}://{request.Host}{request.PathBase}/login/logout?redirect_uri={DefaultCallback}";

        private static string Callback(HttpRequest request)
        {
            string callback = request.Query["redirect_uri"];
            if (string.IsNullOrEmpty(callback))
            {
                callback = request.Query["callback"];
            }

            return string.IsNullOrEmpty(callback) ? DefaultCallback : callback;
        }

        private static string WithQuery(string url, string pair) =>
            url + (url.Contains('?') ? "&" : "?") + pair;
    }
}
