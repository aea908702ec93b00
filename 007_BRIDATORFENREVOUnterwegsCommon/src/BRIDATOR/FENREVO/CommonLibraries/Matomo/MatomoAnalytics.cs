using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.CommonLibraries.Matomo
{
    /// <summary>
    /// Queues tracking requests (Matomo HTTP tracking API) and sends them as one bulk request
    /// every reporting interval.
    /// </summary>
    public class MatomoAnalytics : IMatomoAnalytics
    {
        private static readonly HttpClient _httpClient = new HttpClient();

        private readonly string _apiUrl;
        private readonly int _siteId;
        private readonly IMatomoStorage _storage;
        private readonly IMatomoLogger _logger;
        private readonly string _visitorId = Guid.NewGuid().ToString("N").Substring(0, 16);
        private readonly Timer _timer;
        private int _isSending;

        /// <summary>
        /// Initializes a new instance of the <see cref="MatomoAnalytics"/> class.
        /// </summary>
        /// <param name="apiUrl">The tracking endpoint (matomo.php).</param>
        /// <param name="siteId">The site id.</param>
        /// <param name="storage">The queue of unsent requests.</param>
        /// <param name="logger">The logger.</param>
        /// <param name="reportingIntervalSeconds">Seconds between two sends.</param>
        public MatomoAnalytics(string apiUrl, int siteId, IMatomoStorage storage, IMatomoLogger logger, int reportingIntervalSeconds)
        {
            _apiUrl = apiUrl;
            _siteId = siteId;
            _storage = storage;
            _logger = logger;
            var interval = TimeSpan.FromSeconds(Math.Max(1, reportingIntervalSeconds));
            _timer = new Timer(_ => _ = SendAsync(), null, interval, interval);
        }

        /// <inheritdoc />
        public void TrackPage(string title, string url)
        {
            Enqueue(("action_name", title), ("url", url));
        }

        /// <inheritdoc />
        public void TrackEvent(string category, string action, string name = null, int? value = null)
        {
            Enqueue(("e_c", category), ("e_a", action), ("e_n", name), ("e_v", value?.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Sends all queued requests now; requests that could not be sent stay queued.
        /// </summary>
        public async Task SendAsync()
        {
            if (Interlocked.CompareExchange(ref _isSending, 1, 0) != 0)
            {
                return;
            }

            IList<string> requests = null;
            try
            {
                requests = _storage.TakeAll();
                if (requests.Count == 0)
                {
                    return;
                }

                var body = JsonConvert.SerializeObject(new { requests });
                using var content = new StringContent(body, Encoding.UTF8, "application/json");
                using var response = await _httpClient.PostAsync(_apiUrl, content);
                response.EnsureSuccessStatusCode();
                _logger.Debug($"Matomo: {requests.Count} request(s) sent");
                requests = null;
            }
            catch (Exception ex)
            {
                _logger.Error($"Matomo: sending failed: {ex.Message}", ex);
            }
            finally
            {
                if (requests != null)
                {
                    foreach (var request in requests)
                    {
                        _storage.Add(request);
                    }
                }

                Interlocked.Exchange(ref _isSending, 0);
            }
        }

        private void Enqueue(params (string Key, string Value)[] parameters)
        {
            var query = new[] { ("idsite", _siteId.ToString(CultureInfo.InvariantCulture)), ("rec", "1"), ("apiv", "1"), ("_id", _visitorId), ("rand", Environment.TickCount.ToString(CultureInfo.InvariantCulture)) }
                .Concat(parameters)
                .Where(p => p.Item2 != null)
                .Select(p => $"{p.Item1}={Uri.EscapeDataString(p.Item2)}");
            _storage.Add("?" + string.Join("&", query));
        }
    }
}
