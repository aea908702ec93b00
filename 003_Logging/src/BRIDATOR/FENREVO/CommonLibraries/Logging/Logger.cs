/*
 * Implements the facade by forwarding each call to a Serilog logger held in one protected field,
 * mapping Trace to Verbose, Info to Information and Warn to Warning. The plain Logger captures the
 * static Serilog.Log.Logger as it stands when the instance is built, so
 * LoggingExtensions.SetupLogging must run before loggers are created for events to reach its
 * sinks. Logger<TCategoryName> reuses every forwarding method and only swaps the field for a
 * logger that stamps the category on each event.
 */
namespace BRIDATOR.FENREVO.CommonLibraries.Logging
{
    using System;

    public class Logger : ILogger
    {
        // This might look unnecessary at first glimpse, however it tells visual studio where to find the actual type
        protected Serilog.ILogger _log = Serilog.Log.Logger;

        /// <summary>
        /// The field initializer runs before this body, so a Logger built before setup keeps
        /// Serilog's default logger, which discards events, for its whole life.
        /// </summary>
        public Logger()
        {
        }

        public void Debug(string message, Exception ex = null)
        {
            // A null ex logs just the message; the message is still parsed as a template, so
            // braces in it are read as property holes.
            _log.Debug(ex, message);
        }

        public void Debug<T>(string message, T propertyValue)
        {
            // Keeps the value typed until Serilog captures it and avoids a params array; the value
            // fills the first hole in message.
            _log.Debug<T>(message, propertyValue);
        }

        public void Debug<T0, T1>(string message, T0 propertyValue0, T1 propertyValue1)
        {
            _log.Debug<T0, T1>(message, propertyValue0, propertyValue1);
        }

        public void Debug<T0, T1, T2>(string message, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
        {
            _log.Debug<T0, T1, T2>(message, propertyValue0, propertyValue1, propertyValue2);
        }

        public void Debug(string message, params object[] args)
        {
            // With template "{A} {B} {C}" and three args, A takes args[0], B args[1] and C
            // args[2], matched by position.
            _log.Debug(message, args);
        }

        public void Error(string message, Exception ex = null)
        {
            _log.Error(ex, message);
        }

        public void Error<T>(string message, T propertyValue)
        {
            _log.Error<T>(message, propertyValue);
        }

        public void Error<T0, T1>(string message, T0 propertyValue0, T1 propertyValue1)
        {
            _log.Error<T0, T1>(message, propertyValue0, propertyValue1);
        }

        public void Error<T0, T1, T2>(string message, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
        {
            _log.Error<T0, T1, T2>(message, propertyValue0, propertyValue1, propertyValue2);
        }

        public void Error(string message, params object[] args)
        {
            _log.Error(message, args);
        }

        public void Fatal(string message, Exception ex = null)
        {
            _log.Fatal(ex, message);
        }

        public void Fatal<T>(string message, T propertyValue)
        {
            _log.Fatal<T>(message, propertyValue);
        }

        public void Fatal<T0, T1>(string message, T0 propertyValue0, T1 propertyValue1)
        {
            _log.Fatal<T0, T1>(message, propertyValue0, propertyValue1);
        }

        public void Fatal<T0, T1, T2>(string message, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
        {
            _log.Fatal<T0, T1, T2>(message, propertyValue0, propertyValue1, propertyValue2);
        }

        public void Fatal(string message, params object[] args)
        {
            _log.Fatal(message, args);
        }

        public void Info(string message, Exception ex = null)
        {
            _log.Information(ex, message);
        }

        public void Info<T>(string message, T propertyValue)
        {
            _log.Information<T>(message, propertyValue);
        }

        public void Info<T0, T1>(string message, T0 propertyValue0, T1 propertyValue1)
        {
            _log.Information<T0, T1>(message, propertyValue0, propertyValue1);
        }

        public void Info<T0, T1, T2>(string message, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
        {
            _log.Information<T0, T1, T2>(message, propertyValue0, propertyValue1, propertyValue2);
        }

        public void Info(string message, params object[] args)
        {
            _log.Information(message, args);
        }

        public void Trace(string message, Exception ex = null)
        {
            // Verbose is Serilog's lowest level; under SetupLogging these events reach only the
            // Debug output, because the file sink starts at Debug.
            _log.Verbose(ex, message);
        }

        public void Trace<T>(string message, T propertyValue)
        {
            _log.Verbose<T>(message, propertyValue);
        }

        public void Trace<T0, T1>(string message, T0 propertyValue0, T1 propertyValue1)
        {
            _log.Verbose<T0, T1>(message, propertyValue0, propertyValue1);
        }

        public void Trace<T0, T1, T2>(string message, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
        {
            _log.Verbose<T0, T1, T2>(message, propertyValue0, propertyValue1, propertyValue2);
        }

        public void Trace(string message, params object[] args)
        {
            _log.Verbose(message, args);
        }

        public void Warn(string message, Exception ex = null)
        {
            _log.Warning(ex, message);
        }

        public void Warn<T>(string message, T propertyValue)
        {
            _log.Warning<T>(message, propertyValue);
        }

        public void Warn<T0, T1>(string message, T0 propertyValue0, T1 propertyValue1)
        {
            _log.Warning<T0, T1>(message, propertyValue0, propertyValue1);
        }

        public void Warn<T0, T1, T2>(string message, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
        {
            _log.Warning<T0, T1, T2>(message, propertyValue0, propertyValue1, propertyValue2);
        }

        public void Warn(string message, params object[] args)
        {
            _log.Warning(message, args);
        }
    }

    /// <summary>
    /// Inherits all forwarding from Logger and also satisfies ILogger&lt;TCategoryName&gt;; only
    /// the held Serilog logger differs.
    /// </summary>
    public class Logger<TCategoryName> : Logger, ILogger<TCategoryName>
    {
        public Logger() : base()
        {
            // Replaces the logger set by the base field initializer with one adding SourceContext
            // as typeof(TCategoryName).FullName, which the output template prints between angle
            // brackets; like the base, it binds to the static logger current at construction.
            _log = Serilog.Log.ForContext<TCategoryName>();
        }
    }
}
