/*
 * Splits traffic messages into priority and regular ones, each with a fetch and a cached fetch
 * that take an optional name. It also looks up the webcams for one message.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    public interface ITrafficManager
    {
        Task<IEnumerable<TrafficModel>> GetPriorityTrafficMessagesAsync();

        Task<IEnumerable<TrafficModel>> GetPriorityTrafficMessagesFromCacheAsync(string name = null);

        Task<IEnumerable<TrafficModel>> GetRegularTrafficMessagesAsync();

        Task<IEnumerable<TrafficModel>> GetRegularTrafficMessagesFromCacheAsync(string name = null);

        Task<IEnumerable<WebCamModel>> GetWebcamsForTrafficAsync(TrafficModel traffic);

        /// <summary>
        /// A single synchronous store call serves both the priority and the regular cache getters,
        /// again with an optional name.
        /// </summary>
        void StoreTrafficMessagesInCache(IEnumerable<TrafficModel> trafficModels, string name = null);
    }
}
