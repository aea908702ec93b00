using System.Net;

namespace BRIDATOR.FENREVO.CommonLibraries.ApiClient
{
    /// <summary>Clients of RemoteService can implement <see cref="IAuthorizationProvider"/> and register it to add authorization information to each request.</summary>
    public interface IAuthorizationProvider
    {
        /// <summary>This method is called by RemoteService to add authorization information.</summary>
        /// <param name="request">RemoteService Request object onto which authorization information should be added</param>
        void Authorize(HttpWebRequest request);
    }
}
