/*
 * Base class for service clients that exchange JSON over HttpWebRequest with URLs under one base
 * address. A subclass creates a request with CreateRequestAsync, which authorizes it through the
 * optional provider. It can then write a JSON body with SetJsonRequest and send the request with
 * GetResponseAsync. GetResponseAsync puts the status, deserialized body, LM header and any
 * exception into a ServiceResponse instead of throwing. The base URL, logger and provider are set
 * once in the constructor and shared by every call.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.CommonLibraries.ApiClient
{
    public class ServiceBase
    {
        private readonly IAuthorizationProvider _authenticationProvider;
        private readonly IApiClientLogger _log;
        private readonly string _serviceBaseUrl;
        
        public ServiceBase(
            IApiClientLogger log,
            string serviceBaseUrl,
            IAuthorizationProvider authenticationProvider
        )
        {
            _log = log;
            _serviceBaseUrl = serviceBaseUrl;
            // A null base URL throws here. Appending the slash lets GetServiceUrl join by plain
            // concatenation, so base "svc" and method "items" give "svc/items".
            if (!_serviceBaseUrl.EndsWith("/"))
            {
                _serviceBaseUrl += "/";
            }
            _authenticationProvider = authenticationProvider;
            _log.Debug("Service initialized with url {0}", _serviceBaseUrl);
        }

        protected async Task<HttpWebRequest> CreateRequestAsync(string serviceMethod, string requestMethod = "GET")
        {
            return await Task.Run(() =>
            {
                try
                {
                    _log.Trace("{0} {1} - {2}", "CreateRequestAsync", requestMethod, serviceMethod);

                    var request = (HttpWebRequest) WebRequest.Create(GetServiceUrl(serviceMethod));

                    // Authorization runs before UserAgent and Method are set; with no provider the
                    // request goes out with no authorization.
                    _authenticationProvider?.Authorize(request);

                    request.UserAgent = ".NET Client";
                    request.Method = requestMethod;

                    return request;
                }
                catch (Exception ex)
                {
                    // Failures such as a malformed URL are logged and turned into a null result,
                    // so callers must check for null before using the request.
                    _log.Error(ex.Message, ex);
                    return null;
                }
            });
        }

        protected async Task<ServiceResponse<T>> GetResponseAsync<T>(HttpWebRequest request)
        {
            var response = new ServiceResponse<T>();

            try
            {
                // Send request
                var webResponse = await request.GetResponseAsync();
                using (var response1 = (HttpWebResponse) webResponse)
                {
                    response.StatusCode = response1.StatusCode;
                    // The body is read and the timestamp header taken only for 200 OK; other
                    // success codes leave Data at bridator default and TimestampToken null.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        await using var responseStream = response1.GetResponseStream();
                        if (responseStream != null)
                        {
                            using (var reader = new System.IO.StreamReader(responseStream))
                            {
                                var content = await reader.ReadToEndAsync();
                                // When T is object the body is read and discarded, leaving Data at
                                // its default.
                                if (typeof(T) != typeof(object))
                                {
                                    response.Data = JsonConvert.DeserializeObject<T>(content);
                                }
                            }
                        }
                        // Extract LM from headers
                        response.TimestampToken = response1.Headers["LM"];
                    }
                }
            }
            catch (WebException ex)
            {
                // Exception
                response.Exception = ex;
                // HttpWebRequest throws WebException for non-success replies, so a 304 lands here
                // with StatusCode NotModified and is not logged as an error. When there is no HTTP
                // response at all, as with a connection failure, 306 (HttpStatusCode.Unused) is
                // recorded instead.
                response.StatusCode = (HttpStatusCode) (ex.Response is HttpWebResponse httpWebResponse ? (int) httpWebResponse.StatusCode : 306);
                ex.Response?.Dispose();
                if (response.StatusCode != HttpStatusCode.NotModified)
                {
                    _log.Error(ex, "{0} error getting response from service {1}", "GetResponseAsync", request.RequestUri);
                }
            }
            catch (Exception ex)
            {
                // Exception
                response.Exception = ex;
                // StatusCode keeps whatever was set before the failure, for example OK when JSON
                // deserialization throws.
                if (response.StatusCode != HttpStatusCode.NotModified)
                {
                    _log.Error(ex, "{0} error getting response from service {1}", "GetResponseAsync", request.RequestUri);
                }
            }
            return response;
        }

        protected string GetServiceUrl(string api)
        {
            return _serviceBaseUrl + api;
        }

        protected void SetJsonRequest(HttpWebRequest request, object content)
        {
            request.ContentType = "application/json";
            request.Accept = "application/json";
            // The headers are set first because HttpWebRequest rejects header changes once the
            // request stream is opened. Call this after Method is set to one that allows a body,
            // since GET throws here, and before GetResponseAsync; disposing the writer closes the
            // request stream.
            using (var streamWriter = request.GetRequestStream())
            {
                using (var writer = new System.IO.StreamWriter(streamWriter))
                {
                    var json = JsonConvert.SerializeObject(content);
                    writer.Write(json);
                }
            }
        }

    }
}
