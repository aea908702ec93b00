using System;
using System.Text;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices
{
    /// <summary>
    /// Builds an unescaped name=value query string joined with "&amp;".
    /// </summary>
    internal class RequestQuery
    {
        private readonly StringBuilder _queryString = new StringBuilder();

        /// <summary>
        /// Places the language parameter first in the query.
        /// </summary>
        internal RequestQuery(string languageCode)
        {
            AddParameter("language", languageCode);
        }

        internal RequestQuery()
        {
        }

        internal string QueryString => _queryString.ToString();

        internal void AddParameter(string paramName, object value)
        {
            // Null values are skipped entirely, so optional parameters such as speed or heading
            // simply vanish from the query.
            if (value == null) return;
            if (!string.IsNullOrEmpty(_queryString.ToString())) _queryString.Append("&");

            _queryString.Append(GetParameterQuery(paramName, value));
        }

        private string GetParameterQuery(string paramName, object value)
        {
            // Invariant culture keeps decimal points as ".", for example latitude 48.2 becomes
            // "latitude=48.2" whatever the device locale.
            return FormattableString.Invariant($"{paramName}={value}");
        }
    }
}
