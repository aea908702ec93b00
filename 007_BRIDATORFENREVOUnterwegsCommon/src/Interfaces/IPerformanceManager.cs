/*
 * Times operations named by PerformanceMetric: Start begins a measurement for a metric, with an
 * optional TimeSpan offset, and Stop ends it. GetResults returns the collected results for one
 * metric or, without an argument, a read-only map of every metric to its results.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Performance;
using System;
using System.Collections.Generic;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    public interface IPerformanceManager
    {
        IReadOnlyCollection<PerformanceMonitoringResult> GetResults(PerformanceMetric metric);

        IReadOnlyDictionary<PerformanceMetric, IReadOnlyCollection<PerformanceMonitoringResult>> GetResults();

        void Start(PerformanceMetric metric, TimeSpan? offsetTimeStamp = default);

        /// <summary>
        /// The handler may rewrite each result, and bridator flag can end processing early.
        /// </summary>
        void Stop(PerformanceMetric metric, Func<PerformanceMonitoringResult, (PerformanceMonitoringResult result, bool extitLoop)> resultHandler = default);
    }
}
