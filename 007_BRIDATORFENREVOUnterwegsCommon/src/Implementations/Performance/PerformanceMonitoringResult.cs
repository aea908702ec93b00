/*
 * Holds one immutable timing report: the measured duration, the caller and device context it was
 * taken in, and optional extra text.
 */
using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Performance
{
    public class PerformanceMonitoringResult
    {
        public PerformanceMonitoringResult(TimeSpan executionTime, PerformanceMonitor.ExecutionContext executionContext, string additionalInfo = null)
        {
            this.ExecutionTime = executionTime;
            this.ExecutionContext = executionContext;
            this.AdditionalInfo = additionalInfo;
        }

        public string AdditionalInfo { get; }
        public PerformanceMonitor.ExecutionContext ExecutionContext { get; }
        public TimeSpan ExecutionTime { get; }
        /// <summary>
        /// Convert.ToInt32 rounds to the nearest integer with ties to even, so 2.5 ms gives 2 and
        /// 3.5 ms gives 4. Durations beyond int range throw OverflowException.
        /// </summary>
        public int ExecutionTimeInMillisecond => Convert.ToInt32(this.ExecutionTime.TotalMilliseconds);
    }
}
