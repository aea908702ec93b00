/*
 * Logging contract the API client calls: a message template plus up to three typed values, with an
 * optional exception for errors.
 */
using System;

namespace BRIDATOR.FENREVO.CommonLibraries.ApiClient
{
    public interface IApiClientLogger
    {
        void Error(string message, Exception ex = null);
        void Error<T0, T1>(Exception ex, string message, T0 propertyValue0, T1 propertyValue1);
        void Debug<T>(string message, T propertyValue);
        void Trace<T0, T1, T2>(string message, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2);
        void Warn<T>(string message, T propertyValue);
    }
}
