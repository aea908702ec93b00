/*
 * Times a stretch of code with a stopwatch and reports the duration, along with the caller's
 * method, file path and device details, to a callback and then an event. Start builds a monitor
 * and starts it immediately. Reset restarts the same instance. Dispose stops it and reports, so
 * one monitor can report several runs, each measured from its latest start.
 */
using System;
using System.Diagnostics;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using Prism.Ioc;
using Xamarin.Essentials;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Performance
{
    public class PerformanceMonitor : IDisposable
    {
        private readonly ExecutionContext _context;
        private readonly Stopwatch _stopwatch = new Stopwatch();
        /// <summary>
        /// Runs on each stop before the OnStopMonitoring subscribers, with the monitor itself as
        /// the first argument. When it is null, only the event fires.
        /// </summary>
        private readonly Action<PerformanceMonitor, PerformanceMonitoringResult> _stopMonitoringCallback;
        /// <summary>
        /// Extra time added to the measured elapsed time when reporting; null reports the raw
        /// stopwatch time.
        /// </summary>
        private TimeSpan? _offsetTimeStamp;

        private PerformanceMonitor(Action<PerformanceMonitor, PerformanceMonitoringResult> stopMonitoringCallback, string callerMemberName, string callerFilePath)
        {
            // Device details are read once, at construction, and every result this monitor reports
            // shares them.
            this._context = new ExecutionContext(callerMemberName, callerFilePath, DeviceInfo.Platform, DeviceInfo.VersionString, DeviceInfo.Model);
            this._stopMonitoringCallback = stopMonitoringCallback;
        }

        public event EventHandler<PerformanceMonitoringResult> OnStopMonitoring;

        /// <summary>
        /// Resolved from the Prism container on every access rather than cached.
        /// </summary>
        public static ILoggerProxy LoggerProxy => ContainerLocator.Container.Resolve<ILoggerProxy>();
        public bool IsActive => this._stopwatch.IsRunning;

        public static PerformanceMonitor Start(Action<PerformanceMonitor, PerformanceMonitoringResult> stopMonitoringCallback, string callerMemberName, TimeSpan? offsetTimeStamp)
        {
            // No file path is passed on, so results from monitors created here have a null
            // FilePath.
            return CreateMonitor(stopMonitoringCallback, callerMemberName, offsetTimeStamp: offsetTimeStamp);
        }

        /// <summary>
        /// Disposing stops timing and reports the result, so a using block times bridator body.
        /// </summary>
        public void Dispose()
        {
            this.StopMonitoring();
        }

        public void Reset(TimeSpan? offsetTimeStamp = null)
        {
            // Leaving out the offset clears any earlier one, because the field is overwritten with
            // null.
            this.StartMonitoring(offsetTimeStamp);
        }

        private static PerformanceMonitor CreateMonitor(Action<PerformanceMonitor, PerformanceMonitoringResult> stopMonitoringCallback, string callerMemberName, string callerFilePath = null, TimeSpan? offsetTimeStamp = null)
        {
            var monitor = new PerformanceMonitor(stopMonitoringCallback, callerMemberName, callerFilePath);
            monitor.StartMonitoring(offsetTimeStamp);
            return monitor;
        }

        private void StartMonitoring(TimeSpan? offsetTimeStamp = null)
        {
            // The watch is zeroed before restarting, whether it was running or already stopped.
            this._stopwatch?.Restart();
            this._offsetTimeStamp = offsetTimeStamp;
        }

        private void StopMonitoring()
        {
            // Stopping only while running means a repeated stop reports again with the same frozen
            // elapsed time.
            if (this._stopwatch.IsRunning)
            {
                this._stopwatch?.Stop();
            }

            // Example: 120 ms elapsed with a 30 ms offset reports 150 ms; with no offset it
            // reports 120 ms.
            var monitoringResult = new PerformanceMonitoringResult(!this._offsetTimeStamp.HasValue ? this._stopwatch.Elapsed : this._stopwatch.Elapsed.Add(this._offsetTimeStamp.Value), this._context);
            this._stopMonitoringCallback?.Invoke(this, monitoringResult);
            this.OnStopMonitoring?.Invoke(this, monitoringResult);
        }

        public class ExecutionContext
        {
            public ExecutionContext(string methodName, string filePath, DevicePlatform platform, string osVersion, string deviceModel)
            {
                this.MethodName = methodName;
                this.FilePath = filePath;
                this.Platform = platform;
                this.OsVersion = osVersion;
                this.DeviceModel = deviceModel;
            }

            public string DeviceModel { get; }
            public string FilePath { get; }
            public string MethodName { get; }
            public string OsVersion { get; }
            public DevicePlatform Platform { get; }
        }
    }
}
