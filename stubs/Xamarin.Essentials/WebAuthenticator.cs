// Stands in for Xamarin.Essentials WebAuthenticator: loads the login page and follows its redirects to the app's callback.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>What the callback URL carried back.</summary>
    public class WebAuthenticatorResult
    {
        /// <summary>Creates the result from the callback's parameters.</summary>
        public WebAuthenticatorResult(IDictionary<string, string> properties)
        {
            Properties = new Dictionary<string, string>(properties);
        }

        /// <summary>The callback's query and fragment parameters.</summary>
        public Dictionary<string, string> Properties { get; }
    }

    /// <summary>
    /// Web sign-in through the browser.
    /// </summary>
    public static class WebAuthenticator
    {
        private const int MaxRedirects = 20;

        /// <summary>
        /// Loads <paramref name="url"/> and follows its redirects until one points at the scheme of
        /// <paramref name="callbackUrl"/>; returns that redirect's parameters.
        /// </summary>
        /// <exception cref="TaskCanceledException">The pages never lead to the callback.</exception>
        public static async Task<WebAuthenticatorResult> AuthenticateAsync(Uri url, Uri callbackUrl)
        {
            using var handler = new HttpClientHandler { AllowAutoRedirect = false };
            using var client = new HttpClient(handler);
            var current = url;
            for (var i = 0; i <= MaxRedirects; i++)
            {
                using var response = await client.GetAsync(current);
                var location = response.Headers.Location;
                var status = (int)response.StatusCode;
                if (status < 300 || status > 399 || location is null)
                {
                    break;
                }

                var target = location.IsAbsoluteUri ? location.OriginalString : new Uri(current, location).AbsoluteUri;
                if (target.StartsWith(callbackUrl.Scheme + ":", StringComparison.OrdinalIgnoreCase))
                {
                    return new WebAuthenticatorResult(ParseParameters(target));
                }

                current = new Uri(target);
            }

            throw new TaskCanceledException("The login pages did not lead to " + callbackUrl);
        }

        private static Dictionary<string, string> ParseParameters(string url)
        {
            var result = new Dictionary<string, string>();
            var query = url.IndexOf('?');
            var fragment = url.IndexOf('#');
            var parts = new List<string>();
            if (query >= 0)
            {
                parts.Add(fragment > query ? url.Substring(query + 1, fragment - query - 1) : url.Substring(query + 1));
            }

            if (fragment >= 0)
            {
                parts.Add(url.Substring(fragment + 1));
            }

            foreach (var pair in string.Join("&", parts).Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var split = pair.Split('=', 2);
                result[Unescape(split[0])] = split.Length > 1 ? Unescape(split[1]) : string.Empty;
            }

            return result;
        }

        private static string Unescape(string value) => Uri.UnescapeDataString(value.Replace('+', ' '));
    }
}
