using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.CommonLibraries.Settings.Implementations;
using Serilog.Events;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BRIDATOR.FENREVO.Unterwegs.Tests
{
    /// <summary>
    /// The three libraries under the app: the service client, the logging facade and the settings groups.
    /// </summary>
    public class LibrariesTests
    {
        #region -- ApiClient --

        private class NullApiLogger : IApiClientLogger
        {
            public void Error(string message, Exception ex = null) { }
            public void Error<T0, T1>(Exception ex, string message, T0 propertyValue0, T1 propertyValue1) { }
            public void Debug<T>(string message, T propertyValue) { }
            public void Trace<T0, T1, T2>(string message, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2) { }
            public void Warn<T>(string message, T propertyValue) { }
        }

        private class ItemService : ServiceBase
        {
            public ItemService(string url) : base(new NullApiLogger(), url, null) { }

            public async Task<ServiceResponse<Dictionary<string, int>>> GetAsync(string method)
            {
                return await GetResponseAsync<Dictionary<string, int>>(await CreateRequestAsync(method, RequestMethod.GET));
            }
        }

        /// <summary>
        /// Answers one request on a free loopback port with the given status, LM header and body.
        /// </summary>
        private static (string url, Task<string> path) Serve(int status, string body)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var url = $"http://127.0.0.1:{port}/api";
            var listener = new HttpListener();
            listener.Prefixes.Add(url + "/");
            listener.Start();
            var path = Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                context.Response.StatusCode = status;
                context.Response.Headers["LM"] = "token-1";
                var bytes = Encoding.UTF8.GetBytes(body);
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
                listener.Stop();
                return context.Request.Url.PathAndQuery;
            });
            return (url, path);
        }

        [Fact]
        public async Task ServiceBase_ParsesOkAnswer_AndKeepsItsTimestamp()
        {
            var (url, path) = Serve(200, "{\"a\":1,\"b\":2}");

            var response = await new ItemService(url).GetAsync("items?x=1");

            Assert.Equal("/api/items?x=1", await path);
            Assert.True(response.IsSuccess);
            Assert.Equal(2, response.Data["b"]);
            Assert.Equal("token-1", response.TimestampToken);
        }

        [Fact]
        public async Task ServiceBase_ReportsOtherStatus_WithoutData()
        {
            var (url, path) = Serve(404, "{\"a\":1}");

            var response = await new ItemService(url).GetAsync("items");

            await path;
            Assert.False(response.IsSuccess);
            Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
            Assert.Null(response.Data);
            Assert.NotNull(response.Exception);
        }

        [Fact]
        public async Task ServiceBase_WithoutServer_ReportsUnusedStatus()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var response = await new ItemService($"http://127.0.0.1:{port}/api").GetAsync("items");

            Assert.Equal(HttpStatusCode.Unused, response.StatusCode);
            Assert.IsType<WebException>(response.Exception);
        }

        #endregion

        #region -- Logging --

        private class ListSink : Serilog.Core.ILogEventSink
        {
            public readonly List<LogEvent> Events = new List<LogEvent>();
            public void Emit(LogEvent logEvent) => Events.Add(logEvent);
        }

        [Fact]
        public void Logger_WritesThroughSerilog_AtTheMappedLevel()
        {
            var sink = new ListSink();
            Serilog.Log.Logger = new Serilog.LoggerConfiguration().MinimumLevel.Verbose().WriteTo.Sink(sink).CreateLogger();

            ILogger log = new Logger();
            log.Trace("t {0}", 1);
            log.Info("i");
            log.Warn("w {A} {B}", "x", 2);
            Exception ex = new InvalidOperationException("boom");
            log.Error("e", ex);

            Assert.Equal(new[] { LogEventLevel.Verbose, LogEventLevel.Information, LogEventLevel.Warning, LogEventLevel.Error },
                sink.Events.Select(e => e.Level));
            Assert.Equal("w \"x\" 2", sink.Events[2].RenderMessage());
            Assert.Equal("boom", sink.Events[3].Exception.Message);
        }

        #endregion
    

        #region -- Settings --

        private class TripSettings : ApplicationSettingsGroup
        {
            public TripSettings() : base(new PreferencesWrapper()) { }

            public int Stops { get => GetValue<int>(); set => SetValue(value); }

            public DayOfWeek Day { get => GetValue<DayOfWeek>(); set => SetValue(value); }

            protected override void ApplyDefaultSettings()
            {
                SetDefaultValue(nameof(Stops), 3);
                SetDefaultValue(nameof(Day), DayOfWeek.Monday);
            }
        }

        [Fact]
        public void SettingsGroup_StoresValues_AndDefaultsNeverOverwriteThem()
        {
            Environment.SetEnvironmentVariable("UNTERWEGS_DATA_DIR", System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString()));

            var settings = new TripSettings();
            Assert.Equal(3, settings.Stops);
            settings.Stops = 7;
            settings.Day = DayOfWeek.Friday;

            var again = new TripSettings();
            Assert.Equal(7, again.Stops);
            Assert.Equal(DayOfWeek.Friday, again.Day);
            Assert.Equal("Friday", again.GetValue<string>(nameof(TripSettings.Day)));
            Assert.Throws<ArgumentException>(() => again.GetValue<int>("Unknown"));
        }

        #endregion
}
}
