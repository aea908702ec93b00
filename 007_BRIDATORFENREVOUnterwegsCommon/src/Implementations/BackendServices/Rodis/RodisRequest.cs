using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis
{
    /// <summary>
    /// JSON body for a routing request: the API method name plus the query string.
    /// </summary>
    internal class RodisRequest
    {
        private readonly RequestQuery _query;

        internal RodisRequest(string api, string languageCode)
        {
            Api = api;
            _query = new RequestQuery(languageCode);
        }

        [JsonProperty("api")]
        internal string Api { get; set; }

        /// <summary>
        /// Read-only and computed from the builder, so parameters added later still appear when the
        /// request is serialised.
        /// </summary>
        [JsonProperty("query")]
        internal string Query
        {
            get
            {
                return _query.QueryString;
            }
        }

        internal void AddParameter(string paramName, object value)
        {
            _query.AddParameter(paramName, value);
        }
    }
}
