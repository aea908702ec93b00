using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
using System;
using ILoggerProxyFromCommon = BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy.ILoggerProxy;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices
{
    /// <summary>
    /// Adapts the app logger to the logger interface the API client library expects.
    /// </summary>
    public class ApiClientLoggerWrapper : IApiClientLogger
    {
        private ILoggerProxyFromCommon _log;

        public ApiClientLoggerWrapper(ILoggerProxyFromCommon log)
        {
            _log = log;
        }

        public void Debug<T>(string message, T propertyValue)
        {
            _log.Debug(message, propertyValue);
        }

        public void Error(string message, Exception ex = null)
        {
            _log.Error(message, ex);
        }

        /// <summary>
        /// The exception argument is not forwarded here; only the message and the two property
        /// values reach the app logger.
        /// </summary>
        public void Error<T0, T1>(Exception ex, string message, T0 propertyValue0, T1 propertyValue1)
        {
            _log.Error(message, propertyValue0, propertyValue1);
        }

        public void Trace<T0, T1, T2>(string message, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
        {
            _log.Trace(message, propertyValue0, propertyValue1, propertyValue2);
        }

        public void Warn<T>(string message, T propertyValue)
        {
            _log.Warn(message, propertyValue);
        }
    }
}
