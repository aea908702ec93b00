/*
 * Fetches travel times from the backend Odo service and pairs each one with a road from the roads
 * database, matching the item's RoadId to the road's ExternalId. It also reads and refreshes
 * travel time lists in the application cache under a name given by the caller. Every public method
 * catches exceptions, logs them and returns null or nothing, so callers see a failure only as a
 * missing result.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager;

/// <summary>
///     Implements <see cref="ITravelTimesManager"/>.
/// </summary>
public class TravelTimesManager : ITravelTimesManager
{
    private readonly IApplicationCache _applicationCache;
    private readonly BackendServices.BackendServices _backendServices;
    private readonly ILoggerProxy _logger;
    private readonly IRoadsDbService _roadsDbService;

    public TravelTimesManager(
        IRoadsDbService roadsDbService,
        BackendServices.BackendServices backendServices,
        IApplicationCache applicationCache,
        ILoggerProxy logger)
    {
        _roadsDbService = roadsDbService;
        _backendServices = backendServices;
        _applicationCache = applicationCache;
        _logger = logger;
    }

    /// <inheritdoc/>
    public async Task<IList<TravelTimeModel>> GetTravelTimesAsync()
    {
        try
        {
            var serviceResponse = await _backendServices.Odo.GetTravelTimesAsync(false).ConfigureAwait(false);
            // A null response and a response that is not successful are handled alike: an error is
            // logged and null is returned.
            if (serviceResponse?.IsSuccess != true)
            {
                _logger.Error("The {0} has finished failed.", nameof(GetTravelTimesAsync));
                return null;
            }

            var travelTimes = serviceResponse.Data;
            // When there is no data, the method returns null rather than an empty list, so null
            // means both "failed" and "nothing to show".
            if (travelTimes == null || !travelTimes.Any())
            {
                return null;
            }

            var roadsIds = travelTimes.Select(x => x.RoadId).ToHashSet();

            IList<RoadModel> roads = null;
            if (roadsIds.Any())
            {
                // get roads data
                roads = await _roadsDbService.GetAsync().ConfigureAwait(false);
            }

            // Keeps only roads whose ExternalId is among the travel time RoadIds, keyed by
            // ExternalId. If two matching roads share an ExternalId, ToDictionary throws, and the
            // catch below makes the whole call return null.
            var roadsDictionary = roads?.Where(r => roadsIds.Contains(r.ExternalId)).ToDictionary(x => x.ExternalId);

            var result = new List<TravelTimeModel>();
            foreach (var t in travelTimes)
            {
                // Items without a road ID are skipped with a warning instead of ending the loop.
                if (!t.RoadId.HasValue)
                {
                    _logger.Warn("The road ID cannot be null");
                    continue;
                }

                // If no roads were loaded, the dictionary is null, the lookup yields default, and
                // each item is skipped. For example, RoadId 7 with no road whose ExternalId is 7
                // logs a warning and is left out.
                var road = roadsDictionary?.ContainsKey((int)t.RoadId.Value) is true ? roadsDictionary[(int)t.RoadId.Value] : default;

                if (road is null)
                {
                    _logger.Warn("There is no road with id {0} found", t.RoadId);
                    continue;
                }

                // Only the fields listed here are copied from the backend item into the result.
                result.Add(new TravelTimeModel
                {
                    Road = roads.FirstOrDefault(r => r.ExternalId == t.RoadId),
                    PoiLeft = t.PoiLeft,
                    PoiLeftType = t.PoiLeftType,
                    PoiRight = t.PoiRight,
                    PoiRightType = t.PoiRightType,
                    Direction1Text = t.Direction1Text,
                    Direction2Text = t.Direction2Text,
                    InfoType = t.InfoType,
                    TitleText = t.TitleText,
                });
            }

            return result;
        }
        catch (Exception e)
        {
            _logger.Error(e.Message, e);
            return null;
        }
    }

    /// <inheritdoc/>
    public IEnumerable<TravelTimeModel> GetTravelTimesFromCache(string name = null)
    {
        try
        {
            // A null or empty name returns null without reading the cache.
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            _logger.Debug("Get all travel times from the cache");
            return _applicationCache.GetObjects<TravelTimeModel>(name: name);
        }
        catch (Exception e)
        {
            _logger.Error(e.Message, e);
            return null;
        }
    }

    /// <inheritdoc/>
    public void StoreTravelTimeInCache(IList<TravelTimeModel> travelTimeModels, string name)
    {
        try
        {
            _logger.Debug("Store travel time models in cache...");
            // Exceptions from the cache are logged and swallowed, so the caller gets no sign that
            // storing failed.
            _applicationCache.RefreshCache<TravelTimeModel>(travelTimeModels, name);
        }
        catch (Exception e)
        {
            _logger.Error(e.Message, e);
        }
    }
}
