/*
 * Fetches the routes between two destinations from the Rodis backend and reads back a cached copy
 * of them. GetTripAsync converts each returned RodisTrip into a TripModel. Unless only travel time
 * is wanted, it adds webcams from the web cam manager and parking and service points. It keeps
 * only traffic messages that carry some text, then hands the list to RefreshCache. RefreshCache
 * stores the fastest trip as a TripCacheModel in the application cache. GetTripFromCache rebuilds
 * a hash-keyed dictionary from that same cache on every call and looks the route up by coordinates
 * and travel type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip.PointOfIntereset;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using WebCam = BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip.PointOfIntereset.WebCam;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager
{
    /// <summary>
    /// The trip manager class.
    /// </summary>
    /// <seealso cref="ITripManager" />
    public class TripManager : ITripManager
    {
        /// <summary>
        /// The application cache
        /// </summary>
        private readonly IApplicationCache _applicationCache;

        /// <summary>
        /// The backend services
        /// </summary>
        private readonly BackendServices.BackendServices _backendServices;

        /// <summary>
        /// Used only by UpdateDestinationAsync to persist a destination after its usage timestamp
        /// is set.
        /// </summary>
        private readonly IDestinationManager _destinationManager;

        /// <summary>
        /// The logger
        /// </summary>
        private readonly ILoggerProxy _logger;

        /// <summary>
        /// The web cam manager.
        /// </summary>
        private readonly IWebCamManager _webCamManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="TripManager" /> class.
        /// </summary>
        /// <param name="backendServices">The api services.</param>
        /// <param name="webCamManager">The web cam manager</param>
        /// <param name="logger">The logger.</param>
        /// <param name="applicationCache">The memory cache.</param>
        public TripManager(
            BackendServices.BackendServices backendServices,
            IWebCamManager webCamManager,
            ILoggerProxy logger,
            IApplicationCache applicationCache,
            IDestinationManager destinationManager)
        {
            _logger = logger;
            _backendServices = backendServices;
            _webCamManager = webCamManager;
            _applicationCache = applicationCache;
            _destinationManager = destinationManager;
        }

        /// <summary>
        /// Gets the trip asynchronous.
        /// </summary>
        /// <param name="destinationFrom">The destination from.</param>
        /// <param name="destinationTo">The destination to.</param>
        /// <param name="travelType">Type of the travel.</param>
        /// <param name="onlyTravelTime">
        /// if set to <c>true</c> [only travel time].
        /// </param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <param name="updateDestinationFrom"></param>
        /// <param name="updateDestinationTo"></param>
        /// <returns>
        /// A Task object that representing the asynchronous operation.
        /// </returns>
        public async Task<IList<TripModel>> GetTripAsync(
            DestinationModel destinationFrom,
            DestinationModel destinationTo,
            TravelType travelType,
            bool onlyTravelTime = false,
            CancellationToken cancellationToken = default,
            bool updateDestinationFrom = false,
            bool updateDestinationTo = false)
        {
            // Cancellation is rethrown below, while any other exception is logged and becomes a
            // null result, so callers must treat null as "no trips".
            try
            {
                // A missing endpoint gives null without calling the backend.
                if (destinationFrom == null || destinationTo == null)
                {
                    _logger.Debug("Destinattions should not be null to get a trip information from the backend");
                    return null;
                }

                // The destinations are stamped and saved before the trip request, so the save
                // still happens when the request later fails or returns no data.
                if (updateDestinationFrom)
                {
                    await UpdateDestinationAsync(destinationFrom);
                }

                if (updateDestinationTo)
                {
                    await UpdateDestinationAsync(destinationTo);
                }

                // Only the origin and destination coordinates and the travel type are sent; the
                // cache key in GetTripFromCache is built from the same five values.
                var tripResult = await _backendServices.Rodis.GetTripAsync(new TripRequest
                {
                    TravelType = travelType,
                    OriginLatitude = destinationFrom.GetLocation().Latitude,
                    OriginLongitude = destinationFrom.GetLocation().Longitude,
                    DestinationLatitude = destinationTo.GetLocation().Latitude,
                    DestinationLongitude = destinationTo.GetLocation().Longitude
                }, cancellationToken);

                // A null result and a result with IsSuccess false are both treated as failure.
                if (tripResult?.IsSuccess != true)
                {
                    _logger.Error("The {0} has finished failed.", nameof(GetTripAsync));
                    return null;
                }

                // Null or empty data gives null rather than an empty list, so a non-null return
                // always holds at least one trip.
                if (tripResult.Data?.Any() != true)
                {
                    _logger.Warn("The {0} hasn't send any data.", nameof(GetTripAsync));
                    return null;
                }

                IList<TripModel> trips = new List<TripModel>();

                // Trips are converted one after another, each awaiting its own conversion and
                // webcam lookup.
                foreach (var trip in tripResult.Data)
                {
                    var model = await trip.ConvertAsync();
                    // With onlyTravelTime set, the webcam and parking lookups are skipped and
                    // those properties keep whatever ConvertAsync gave them.
                    if (!onlyTravelTime)
                    {
                        model.Webcams = await GetWebCams(trip);
                        model.ParkingInfos = GetParkingInfos(trip);
                    }

                    // A message is kept when at least one of its two texts is non-blank. For
                    // example, blank AnnouncementText with MessageTxt "A" is kept, while both
                    // blank is dropped. The Where is deferred and runs again on each enumeration.
                    model.TrafficMessages = model.TrafficMessages.Where(tr => !string.IsNullOrWhiteSpace(tr.AnnouncementText) || !string.IsNullOrWhiteSpace(tr.MessageTxt));
                    trips.Add(model);
                }

                // Runs only after every trip converted without error, so a failed conversion
                // leaves the cache unchanged.
                RefreshCache(
                    trips,
                    destinationFrom,
                    destinationTo,
                    travelType);

                return trips;
            }
            catch (OperationCanceledException)
            {
                // Rethrown so callers can tell a cancelled request from a failed one, which
                // becomes null below.
                throw;
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// Gets the trip from cache.
        /// </summary>
        /// <param name="destinationFrom">The destination from.</param>
        /// <param name="destinationTo">The destination to.</param>
        /// <param name="travelType">The travel type.</param>
        /// <returns>Returns the trip chache model object</returns>
        public TripCacheModel GetTripFromCache(
            DestinationModel destinationFrom,
            DestinationModel destinationTo,
            TravelType travelType)
        {
            // Mirrors GetTripAsync: a missing endpoint gives null and the cache is not read.
            if (destinationFrom == null || destinationTo == null)
            {
                _logger.Debug("Destinattions should not be null to get a trip information from cache");
                return null;
            }

            // Rebuilt from the application cache on each call, so entries written by RefreshCache
            // are seen at once.
            var tripsCacheDictionary = PrepareCacheLookup();
            if (!tripsCacheDictionary.Any())
            {
                return null;
            }

            // A hit needs TripHelper.GetHashCodeForTrip to produce the same value as the
            // GetHashCode of the cached TripCacheModel, because PrepareCacheLookup keys the
            // dictionary by that.
            var tripHashCode = TripHelper.GetHashCodeForTrip(
                destinationFrom.GetLocation().Latitude,
                destinationFrom.GetLocation().Longitude,
                destinationTo.GetLocation().Latitude,
                destinationTo.GetLocation().Longitude,
                travelType);

            if (tripsCacheDictionary.TryGetValue(tripHashCode, out var trip))
            {
                return trip;
            }

            return null;
        }

        /// <summary>
        /// Gets the parking and service infos.
        /// </summary>
        /// <param name="t">The trip.</param>
        /// <returns>Returns the parking and service infos.</returns>
        private IEnumerable<ParkingInfoModel> GetParkingInfos(RodisTrip t)
        {
            // Returns a deferred query, so the points are filtered only when ParkingInfos is
            // enumerated. It is null when the trip has no legs. The ?. on Type makes a null point
            // match none of the three types, so it is dropped.
            var legs = t.Legs;
            return legs?.SelectMany(x => x.PointsOfInterest)
                        .Where(x => x?.Type == PointOfInterestType.MotorwayStation ||
                                    x?.Type == PointOfInterestType.TruckStop ||
                                    x?.Type == PointOfInterestType.ChargingStation)
                        .Select(x => x.ToParkingInfoModel());
        }

        /// <summary>
        /// Gets the web cams.
        /// </summary>
        /// <param name="t">The t.</param>
        /// <returns>Returns the trip web cams.</returns>
        private async Task<IEnumerable<WebCamModel>> GetWebCams(RodisTrip t)
        {
            // Collects the WcsId of every Webcam point across all legs. The cast relies on a point
            // of type Webcam being a WebCam instance, and the sequence is null when Legs is null.
            var legs = t.Legs;
            var webCamsIds = legs?.SelectMany(x => x.PointsOfInterest)
                                 .Where(x => x?.Type == PointOfInterestType.Webcam)
                                 .Select(x => ((WebCam)x).WcsId);
            return await _webCamManager.GetWebCamsByIdsAsync(webCamsIds, true);
        }

        /// <summary>
        /// Prepares the cache lookup.
        /// </summary>
        /// <returns>Returns the cache dictionary.</returns>
        private Dictionary<int, TripCacheModel> PrepareCacheLookup()
        {
            // The keys are each cached model's GetHashCode, so ToDictionary needs these to be
            // distinct. A null cache gives an empty dictionary.
            var tripsCache = _applicationCache.GetObjects<TripCacheModel>();
            return tripsCache?.ToDictionary(t => t.GetHashCode()) ?? new Dictionary<int, TripCacheModel>();
        }

        /// <summary>
        /// Refreshes the cache.
        /// </summary>
        private void RefreshCache(
            IList<TripModel> trips,
            DestinationModel destinationFrom,
            DestinationModel destinationTo,
            TravelType travelType)
        {
            // Nothing is cached for an empty trip list or a missing endpoint.
            if (trips?.Any() != true ||
                destinationFrom == null ||
                destinationTo == null)
            {
                _logger.Debug("Destinattions and trips should not be null to refresh cache");
                return;
            }

            // Only the fastest trip is cached. With travel times 40 and 35, the 35 one is stored,
            // and on a tie the first in list order wins because OrderBy is stable.
            var tripCache = trips.OrderBy(t => t.TravelTime)
                                .FirstOrDefault()
                                ?.ToCacheModel(
                                    travelType,
                                    destinationFrom.GetLocation(),
                                    destinationTo.GetLocation());

            if (tripCache == null)
            {
                return;
            }

            // The current cache is reloaded so other routes survive. Writing by hash replaces any
            // earlier entry for the same route and travel type, leaving one entry per key before
            // the whole set is written back.
            var tripsCacheDictionary = PrepareCacheLookup();
            tripsCacheDictionary[tripCache.GetHashCode()] = tripCache;
            _applicationCache.RefreshCache(tripsCacheDictionary.Select(t => t.Value));
        }

        /// <summary>
        /// Skips destinations without a LocationId. Otherwise it sets UsageTimestamp to local time
        /// and saves through the destination manager.
        /// </summary>
        private async Task UpdateDestinationAsync(DestinationModel destination)
        {
            if (destination == null || string.IsNullOrEmpty(destination.LocationId))
            {
                return;
            }

            destination.UsageTimestamp = DateTime.Now;
            await _destinationManager.SaveDestinationAsync(destination, false);
        }
    }
}
