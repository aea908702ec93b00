/*
 * Wraps an IPerformanceManager so callers can start a metric, stop it with a per-object result
 * handler, and export all recorded results as semicolon-separated text. The start and stop helpers
 * do nothing when the manager is null. The stop helper builds an info string and passes the timing
 * to PerformanceManager.HandleTimePerObjectsResult. The CSV export reads version data from the
 * Prism container, so the container must be set up before it runs with results.
 */
using System;
using System.Linq;
using System.Text;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Performance;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using Prism.Ioc;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    public static class PerformanceManagerExtension
    {
        /// <summary>
        /// Expression-bodied, so the service is resolved from the container on every access rather
        /// than cached; ToCsvText reads it twice.
        /// </summary>
        private static Xamarin.Essentials.Interfaces.IVersionTracking _versionTracking =>
            ContainerLocator.Container.Resolve<Xamarin.Essentials.Interfaces.IVersionTracking>();

        public static void StartMetricWithTimePerObjectsResultHandler(this IPerformanceManager manager,
            PerformanceMetric metric, TimeSpan? offsetTimeStamp = default)
        {
            manager?.Start(metric, offsetTimeStamp);
        }

        public static void StopMetricWithTimePerObjectsResultHandler(this IPerformanceManager manager,
            PerformanceMetric metric, int numberOfObjects, bool publishInMatomo = true,
            string metricInfo = null)
        {
            manager?.Stop(metric, result =>
            {
                // With a zero or negative count nothing is passed on and the handler returns
                // (null, false). For 5 objects, 250 ms and metricInfo "x", the info becomes
                // "NumberOfObjects: 5, TotalExecutionTime: 250, x".
                if (numberOfObjects > 0)
                {
                    StringBuilder additionalInfo = new StringBuilder(
                        $"NumberOfObjects: {numberOfObjects}, TotalExecutionTime: {result.ExecutionTimeInMillisecond}");
                    if (!string.IsNullOrEmpty(metricInfo))
                    {
                        additionalInfo.Append($", {metricInfo}");
                    }

                    return PerformanceManager.HandleTimePerObjectsResult(result,
                        numberOfObjects,
                        publishInMatomo,
                        additionalInfo.ToString());
                }

                return (null, false);
            });
        }

        public static string ToCsvText(this IPerformanceManager manager)
        {
            var results = manager.GetResults();

            // Null and empty results both take this path. Unlike the start and stop helpers,
            // manager itself is used without a null check here.
            if (results?.Any() != true)
            {
                return $"No data available to print as csv";
            }

            //header string
            var formatString = "{0};{1};{2};{3};{4};{5};{6}";
            var headerString = string.Format(formatString, nameof(PerformanceMetric), "Platform",
                "OsVersion", "AppVersion", "DeviceModel", "AdditionalInfo", "ExecutionTimeInMs");

            // Version and build are joined with no separator, so "1.2" and "34" give "1.234". The
            // same value is written on every line.
            var appVersion = $"{_versionTracking.CurrentVersion}{_versionTracking.CurrentBuild}";
            var dataLineStrings = new System.Collections.Generic.List<string>();

            foreach (var metricList in results)
            {
                foreach (var performanceResult in metricList.Value)
                {
                    // Each result becomes one line under its metric key. A missing execution
                    // context writes n/a into the platform, OS version and device model columns.
                    dataLineStrings.Add(string.Format(formatString,
                        metricList.Key,
                        performanceResult.ExecutionContext?.Platform.ToString() ?? "n/a",
                        performanceResult.ExecutionContext?.OsVersion ?? "n/a",
                        appVersion,
                        performanceResult.ExecutionContext?.DeviceModel ?? "n/a",
                        performanceResult.AdditionalInfo ?? string.Empty,
                        performanceResult.ExecutionTimeInMillisecond));
                }
            }

            // The header goes first and lines are joined with the platform newline, with no
            // trailing newline.
            return string.Join(Environment.NewLine, dataLineStrings.Prepend(headerString));
        }
    }
}
