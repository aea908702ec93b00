// Stands in for the app's servers: the tokens and sessions of the sign-in pages, the account server and the customer server.
using System;
using System.Collections.Concurrent;

namespace Backend
{
    /// <summary>
    /// Tokens handed out by the sign-in page and the sessions made from them, in memory. A CiVi
    /// sign-in yields a mobile token that the account calls carry as <c>Authorization: MobileApi TOKEN</c>;
    /// a DiVi sign-in yields a one-time code that <c>login</c> turns into a session id and a long-time token.
    /// </summary>
    public class SignInStore
    {
        private const string CiviScheme = "MobileApi ";
        private readonly ConcurrentDictionary<string, bool> _civiTokens = new ConcurrentDictionary<string, bool>();
        private readonly ConcurrentDictionary<string, bool> _diviCodes = new ConcurrentDictionary<string, bool>();
        private readonly ConcurrentDictionary<string, string> _sessions = new ConcurrentDictionary<string, string>();
        private readonly ConcurrentDictionary<string, string> _longTimeTokens = new ConcurrentDictionary<string, string>();

        /// <summary>Makes the token the sign-in page hands to the app for <paramref name="client"/> ("civi" or "divi").</summary>
        public string Issue(string client)
        {
            var token = client + "-" + NewId();
            (client == "civi" ? _civiTokens : _diviCodes)[token] = true;
            return token;
        }

        /// <summary>Whether an <c>Authorization</c> header carries a valid CiVi mobile token.</summary>
        public bool IsCiviAuthorized(string header) => CiviToken(header) is { } token && _civiTokens.ContainsKey(token);

        /// <summary>Ends the CiVi sign-in of that header's token, if any.</summary>
        public void RevokeCivi(string header) => _civiTokens.TryRemove(CiviToken(header) ?? string.Empty, out _);

        /// <summary>Uses up a DiVi code; true if it was issued and not used before.</summary>
        public bool RedeemDiviCode(string code) => code != null && _diviCodes.TryRemove(code, out _);

        /// <summary>Opens a DiVi session for the customer; the long-time token is made only when asked for.</summary>
        public (string SessionId, string LongTimeToken) StartSession(string customerId, bool withLongTimeToken)
        {
            var session = "session-" + NewId();
            _sessions[session] = customerId;
            var longTime = withLongTimeToken ? "long-" + NewId() : null;
            if (longTime != null)
            {
                _longTimeTokens[longTime] = customerId;
            }

            return (session, longTime);
        }

        /// <summary>
        /// Swaps a valid long-time token of the customer for a new session and a new long-time token
        /// (the old token stops working); null if the token is not valid for that customer.
        /// </summary>
        public (string SessionId, string LongTimeToken)? Renew(string customerId, string longTimeToken)
        {
            return longTimeToken != null && _longTimeTokens.TryRemove(new(longTimeToken, customerId))
                ? StartSession(customerId, true)
                : null;
        }

        /// <summary>The customer of a session id, or null.</summary>
        public string CustomerOf(string sessionId) => sessionId != null && _sessions.TryGetValue(sessionId, out var customer) ? customer : null;

        /// <summary>Ends a session and, if it is the same customer's, the long-time token.</summary>
        public bool EndSession(string sessionId, string longTimeToken)
        {
            if (longTimeToken != null && CustomerOf(sessionId) is { } customer)
            {
                _longTimeTokens.TryRemove(new(longTimeToken, customer));
            }

            return sessionId != null && _sessions.TryRemove(sessionId, out _);
        }

        private static string CiviToken(string header) =>
            header != null && header.StartsWith(CiviScheme, StringComparison.Ordinal) && header.Length > CiviScheme.Length
                ? header[CiviScheme.Length..].Trim()
                : null;

        private static string NewId() => Guid.NewGuid().ToString("N")[..16];
    }
}
