using System;
using BRIDATOR.FENREVO.CommonLibraries.Logging;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy
{
    /// <summary>
    /// The application's logger; it offers the members of the logging library's <see cref="ILogger"/>.
    /// The (message, exception) members are declared again here, so that a call with a null
    /// exception, e.g. <c>Error(text, null)</c>, binds to them rather than being ambiguous with the
    /// params overload.
    /// </summary>
    public interface ILoggerProxy : ILogger
    {
        /// <inheritdoc cref="ILogger.Debug(string, Exception)" />
        new void Debug(string message, Exception ex = null);

        /// <inheritdoc cref="ILogger.Error(string, Exception)" />
        new void Error(string message, Exception ex = null);

        /// <inheritdoc cref="ILogger.Info(string, Exception)" />
        new void Info(string message, Exception ex = null);

        /// <inheritdoc cref="ILogger.Trace(string, Exception)" />
        new void Trace(string message, Exception ex = null);

        /// <inheritdoc cref="ILogger.Warn(string, Exception)" />
        new void Warn(string message, Exception ex = null);
    }
}
