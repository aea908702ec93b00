/*
 * Adds an HTTP Basic Authorization header to each request from a fixed user name and password. If
 * either one is null or empty, it logs a warning and leaves the request unchanged.
 */
using System;
using System.Net;
using System.Text;

namespace BRIDATOR.FENREVO.CommonLibraries.ApiClient
{
    public class BasicAuthorizationProvider: IAuthorizationProvider
    {
        private readonly IApiClientLogger _log;
        private readonly string _password;
        private readonly string _userName;

        public BasicAuthorizationProvider(IApiClientLogger log, string userName, string password)
        {
            _log = log;
            _userName = userName;
            _password = password;
        }

        public void Authorize(HttpWebRequest request)
        {
            if (!string.IsNullOrEmpty(_userName) && !string.IsNullOrEmpty(_password))
            {
                AddCredentialHeader(request.Headers);
            }
            else
            {
                _log.Warn("{0} no auth added -> user/pwd missing", "Authorize");
            }
        }

        internal void AddCredentialHeader(WebHeaderCollection headers)
        {
            headers[HttpRequestHeader.Authorization] = GetBasicAuthorizationHeader();
        }

        private string GetBasicAuthorizationHeader()
        {
            // Joins the values as user:password, ASCII-encodes the result, then Base64-encodes it,
            // so user a with password b gives Basic YTpi. ASCII encoding turns non-ASCII
            // characters into question marks before the Base64 step.
            return "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(_userName + ":" + _password));
        }
    }
}
