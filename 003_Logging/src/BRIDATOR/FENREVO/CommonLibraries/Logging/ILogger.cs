/*
 * Declares a logging facade with six severities, Trace, Debug, Info, Warn, Error and Fatal, each
 * offered in the same five overloads: an optional exception, a params array, and generic forms
 * carrying one to three template values. Logger implements it by forwarding every call to Serilog.
 */
using System;

namespace BRIDATOR.FENREVO.CommonLibraries.Logging
{
    /// <summary>
    /// Adding a member here forces Logger to implement it; all six levels currently share identical
    /// overload shapes.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// A call such as Debug("failed", ex) binds here rather than to Debug&lt;T&gt;, because C#
        /// prefers the non-generic candidate when both match exactly; the exception is attached to
        /// the event instead of filling a template hole.
        /// </summary>
        void Debug(string message, Exception ex = null);
        void Debug(string message, params object[] args);
        /// <summary>
        /// A single value like Debug("{Count}", 5) picks this overload over the params one, since
        /// binding T is an identity conversion while params needs boxing into an object array.
        /// </summary>
        void Debug<T>(string message, T propertyValue);
        void Debug<T0, T1, T2>(string message, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2);
        void Debug<T0, T1>(string message, T0 propertyValue0, T1 propertyValue1);
        void Error(string message, Exception ex = null);
        void Error(string message, params object[] args);
        void Error<T>(string message, T propertyValue);
        void Error<T0, T1>(string message, T0 propertyValue0, T1 propertyValue1);
        void Error<T0, T1, T2>(string message, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2);
        void Fatal(string message, Exception ex = null);
        void Fatal(string message, params object[] args);
        void Fatal<T>(string message, T propertyValue);
        void Fatal<T0, T1>(string message, T0 propertyValue0, T1 propertyValue1);
        void Fatal<T0, T1, T2>(string message, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2);
        void Info(string message, params object[] args);
        void Info(string message, Exception ex = null);
        void Info<T>(string message, T propertyValue);
        void Info<T0, T1>(string message, T0 propertyValue0, T1 propertyValue1);
        void Info<T0, T1, T2>(string message, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2);
        void Trace(string message, params object[] args);
        void Trace(string message, Exception ex = null);
        void Trace<T>(string message, T propertyValue);
        void Trace<T0, T1>(string message, T0 propertyValue0, T1 propertyValue1);
        void Trace<T0, T1, T2>(string message, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2);
        void Warn(string message, params object[] args);
        void Warn(string message, Exception ex = null);
        void Warn<T>(string message, T propertyValue);
        void Warn<T0, T1>(string message, T0 propertyValue0, T1 propertyValue1);
        void Warn<T0, T1, T2>(string message, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2);
    }

    /// <summary>
    /// The same facade, bound to a category whose type name becomes the SourceContext of each event.
    /// </summary>
    public interface ILogger<TCategoryName> : ILogger
    {
    }
}
