using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Performance;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using Prism.Ioc;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <summary>
    /// Keeps one running monitor per metric and the results of the finished ones.
    /// </summary>
    public class PerformanceManager : IPerformanceManager
    {
        private readonly ILoggerProxy _logger;
        private readonly ConcurrentDictionary<PerformanceMetric, PerformanceMonitor> _monitors = new ConcurrentDictionary<PerformanceMetric, PerformanceMonitor>();
        private readonly ConcurrentDictionary<PerformanceMetric, List<PerformanceMonitoringResult>> _results = new ConcurrentDictionary<PerformanceMetric, List<PerformanceMonitoringResult>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="PerformanceManager"/> class.
        /// </summary>
        public PerformanceManager(ILoggerProxy logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Turns a result into the time per object and, if wished, reports it to the analytics.
        /// </summary>
        public static (PerformanceMonitoringResult result, bool extitLoop) HandleTimePerObjectsResult(PerformanceMonitoringResult result, int numberOfObjects, bool publishInMatomo, string additionalInfo)
        {
            var timePerObject = new PerformanceMonitoringResult(
                TimeSpan.FromTicks(result.ExecutionTime.Ticks / numberOfObjects),
                result.ExecutionContext,
                additionalInfo);

            if (publishInMatomo)
            {
                ContainerLocator.Container.Resolve<IMatomoAnalyticsDecorator>().TrackEvent(
                    MatomoCategory.Usage,
                    MatomoAction.PerformanceMeasured,
                    result.ExecutionContext?.MethodName,
                    timePerObject.ExecutionTimeInMillisecond);
            }

            return (timePerObject, false);
        }

        /// <inheritdoc />
        public IReadOnlyCollection<PerformanceMonitoringResult> GetResults(PerformanceMetric metric)
        {
            if (!_results.TryGetValue(metric, out var results))
            {
                return Array.Empty<PerformanceMonitoringResult>();
            }

            lock (results)
            {
                return results.ToList();
            }
        }

        /// <inheritdoc />
        public IReadOnlyDictionary<PerformanceMetric, IReadOnlyCollection<PerformanceMonitoringResult>> GetResults()
        {
            return _results.Keys.ToDictionary(metric => metric, GetResults);
        }

        /// <inheritdoc />
        public void Start(PerformanceMetric metric, TimeSpan? offsetTimeStamp = default)
        {
            _monitors.AddOrUpdate(metric,
                m => PerformanceMonitor.Start(null, m.ToString(), offsetTimeStamp),
                (m, monitor) =>
                {
                    monitor.Reset(offsetTimeStamp);
                    return monitor;
                });
        }

        /// <inheritdoc />
        public void Stop(PerformanceMetric metric, Func<PerformanceMonitoringResult, (PerformanceMonitoringResult result, bool extitLoop)> resultHandler = default)
        {
            if (!_monitors.TryRemove(metric, out var monitor))
            {
                return;
            }

            PerformanceMonitoringResult result = null;
            monitor.OnStopMonitoring += (sender, monitoringResult) => result = monitoringResult;
            monitor.Dispose();

            if (resultHandler != null)
            {
                result = resultHandler(result).result;
            }

            if (result == null)
            {
                return;
            }

            _logger.Debug("Performance {0}: {1} ms", metric, result.ExecutionTimeInMillisecond);
            var results = _results.GetOrAdd(metric, _ => new List<PerformanceMonitoringResult>());
            lock (results)
            {
                results.Add(result);
            }
        }
    }
}
