/*
 * Configures the process-wide Serilog logger: events from Verbose upward are accepted, Debug and
 * higher go to a daily rolling file under appDataDirectory/Logs, and all levels go to the debugger
 * output. The same logger is then wrapped in a Microsoft.Extensions.Logging factory exposed
 * through LoggerFactory, which stays null until SetupLogging runs.
 */
using System;
using System.IO;
using Serilog;

namespace BRIDATOR.FENREVO.CommonLibraries.Logging
{
    public static class LoggingExtensions
    {
        public const string LogDirectoryName = "Logs";

        public static Serilog.Extensions.Logging.SerilogLoggerFactory LoggerFactory { get; private set; }

        /// <summary>
        /// Path.Combine throws if appDataDirectory is null.
        /// </summary>
        public static void SetupLogging(string appDataDirectory)
        {
            var templateWithSource = "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] <{SourceContext:l}> {Message:lj}{NewLine}{Exception}";

            // WithProperty adds SourceContext only when absent, so plain Logger events carry a
            // null context while ForContext ones keep their type name; daily rolling inserts a
            // date stamp before the .log extension and keeps the newest 31 files.
            Serilog.Log.Logger = new Serilog.LoggerConfiguration()
                .MinimumLevel.Verbose()
                .Enrich.WithProperty("SourceContext", null)
                .WriteTo.File(path: Path.Combine(appDataDirectory, LogDirectoryName, "Log - .log"),
                              restrictedToMinimumLevel: Serilog.Events.LogEventLevel.Debug,
                              outputTemplate: templateWithSource,
                              fileSizeLimitBytes: 1073741824, // 1 GiB
                              rollingInterval: RollingInterval.Day,
                              shared: false,
                              retainedFileCountLimit: 31)
                .WriteTo.Debug(outputTemplate: templateWithSource)
                .CreateLogger();

            // dispose: false means disposing this factory leaves Serilog.Log.Logger open.
            LoggerFactory = new Serilog.Extensions.Logging.SerilogLoggerFactory(Serilog.Log.Logger,
                                                                                dispose: false,
                                                                                providerCollection: null);
        }
    }
}
