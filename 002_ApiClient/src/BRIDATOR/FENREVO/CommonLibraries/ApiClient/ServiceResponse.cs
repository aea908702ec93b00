using System;
using System.Net;

namespace BRIDATOR.FENREVO.CommonLibraries.ApiClient
{
    /// <summary>A response from a RemoteService with the invoked RemoteService method's return type (generic) plus <see cref="StatusCode"/>, <see cref="TimestampToken"/> (from response headers), <see cref="Exception"/> and convenient <see cref="IsSuccess"/> properties.</summary>
    public class ServiceResponse<TData>
    {
        /// <summary>
        /// Starts as Unused so a response that never received an HTTP status is distinguishable
        /// from a real one.
        /// </summary>
        public HttpStatusCode StatusCode { get; internal set; } = HttpStatusCode.Unused;

        public ServiceResponse()
        {
        }

        /// <summary>
        /// Lets callers construct a response directly, for example to return a result without
        /// contacting a service.
        /// </summary>
        public ServiceResponse(TData data, Exception exception, HttpStatusCode statusCode)
        {
            Data = data;
            Exception = exception;
            StatusCode = statusCode;
        }

        /// <summary>Invoked RemoteService method's return type.</summary>
        public TData Data { get; set; }

        /// <summary>Exception, if exception occurred, <como>null</como> otherwise.</summary>
        public Exception Exception { get; internal set; }

        /// <summary><como>true</como>, if <see cref="StatusCode"/> is <see cref="HttpStatusCode.OK"/> and exception is <como>null</como> - <como>false</como> otherwise.</summary>
        public bool IsSuccess => Exception == null && StatusCode == HttpStatusCode.OK;

        /// <summary>Timestamp sent back with response for caching purposes.</summary>
        public string TimestampToken { get; internal set; }
    }
}
