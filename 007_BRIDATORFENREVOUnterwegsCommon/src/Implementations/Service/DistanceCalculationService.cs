/*
 * Finds location holders near one or two positions, orders them by distance, and sizes a map so
 * the nearest point fits. Every search goes through CalculateDistances. It first drops candidates
 * outside a small latitude/longitude box (NotFar), then measures the rest in parallel into a
 * ConcurrentBag of (item, metres) pairs. The public methods filter and sort those pairs lazily.
 * The distances themselves are computed when the method is called, not when the result is
 * enumerated.
 */
#region

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;

#endregion

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Service
{
    public class DistanceCalculationService : IDistanceCalculationService
    {
        public double? CalculateMapDiameterKm(LocationCoordinates currentLocation, ILocationHolder closestPoi)
        {
            // A null POI gives null instead of a diameter; the current location is not checked
            // here.
            if (closestPoi == null)
            {
                return null;
            }

            return CalculateMapDiameterKm(currentLocation, new LocationCoordinates()
            {
                Latitude = closestPoi.Latitude,
                Longitude = closestPoi.Longitude
            });
        }

        public double? CalculateMapDiameterKm(LocationCoordinates currentLocation, LocationCoordinates closestPoi)
        {
            var distance = MapHelper.CalculateDistance(currentLocation.Latitude, currentLocation.Longitude, closestPoi.Latitude, closestPoi.Longitude);
            // The distance is in metres. It is stretched by 10% so the point sits inside the map
            // and not on bridator edge. Example: 4,000 m becomes 4,400 m, which is 4.4 km.
            var distanceKm = distance * 1.1 / 1_000; //10% distance is added in order to calculate the closest POI based on Current Location & Mark the closest poi on map screen.
            // Results under 1 km are raised to 1 km. Example: 300 m becomes 0.33 km, and 1 is
            // returned.
            return distanceKm < 1 ? 1 : distanceKm;
        }

        public IEnumerable<T> FindObjectsInSurroundingArea<T>(LocationCoordinates currentLocationStart,
                                                              LocationCoordinates currentLocationEnd,
                                                              IEnumerable<T> locationHolders,
                                                              double areaRadiusMeters) where T : ILocationHolder
        {
            // Both points are measured against the same list, so an item near both appears twice,
            // with two different distances.
            var resultsStart = CalculateDistances(currentLocationStart, locationHolders);
            var resultsEnd = CalculateDistances(currentLocationEnd, locationHolders);
            // Sorting before Distinct keeps an item near both points only once, at the place its
            // smaller distance gives it. Distinct uses the item type's default equality.
            return resultsStart.Concat(resultsEnd)
                         .OrderBy(r => r.Item2)
                         .Where(r => r.Item2 <= areaRadiusMeters)
                         .Select(r => r.Item1).Distinct().AsEnumerable();
        }

        public IEnumerable<T> FindObjectsInSurroundingArea<T>(LocationCoordinates currentLocation,
                                                              IEnumerable<T> locationHolders,
                                                              double areaRadiusMeters,
                                                              bool ordered = false) where T : ILocationHolder
        {
            var results = CalculateDistances(currentLocation, locationHolders);
            // Without ordering, items come out in the bag's order, which does not follow the input
            // order and can change between calls.
            if (!ordered)
            {
                return results.Where(r => r.Item2 <= areaRadiusMeters)
                             .Select(r => r.Item1).AsEnumerable();
            }
            // Filtering before sorting means only the items within the radius get sorted.
            return results.Where(r => r.Item2 <= areaRadiusMeters)
                        .OrderBy(r => r.Item2)
                        .Select(r => r.Item1).AsEnumerable();
        }

        public IEnumerable<T> OrderByDystance<T>(LocationCoordinates currentLocation, IEnumerable<T> locationHolders) where T : ILocationHolder
        {
            var results = CalculateDistances(currentLocation, locationHolders);
            return results.OrderBy(x => x.Item2).Select(x => x.Item1).AsEnumerable();
        }

        private ConcurrentBag<Tuple<T, double>> CalculateDistances<T>(LocationCoordinates currentLocation,
                                                              IEnumerable<T> locationHolders) where T : ILocationHolder
        {
            var result = new ConcurrentBag<Tuple<T, double>>();

            // Null or empty input gives an empty bag rather than an exception.
            if (locationHolders == null || !locationHolders.Any())
            {
                return result;
            }

            //if a poi has lat/lon values which are not contained on the same display as our current location, they will never be included.
            //this means it is safe to just throw away all pois which have lat/lon values outside of the displayed range
            Parallel.ForEach(locationHolders.Where(locationHolder => NotFar(locationHolder, currentLocation)),
                (locationHolder) =>
                {
                    // This runs on several threads at once. The ConcurrentBag lets them add
                    // results without a lock, which a List would not allow.
                    var distance = MapHelper.CalculateDistance(currentLocation.Latitude,
                        currentLocation.Longitude,
                        locationHolder.Latitude,
                        locationHolder.Longitude);

                    result.Add(new Tuple<T, double>(locationHolder, distance));
                });

            return result;
        }

        /// <summary>
        /// True only when the item lies within 0.4 of the current position in both latitude and
        /// longitude, which forms a square box. Example: from 48.0/11.0, a point at 48.3/11.5 fails
        /// on longitude. Items outside the box are never returned, whatever radius the caller asks
        /// for.
        /// </summary>
        private bool NotFar<T>(T locationHolder, LocationCoordinates currentLocation) where T : ILocationHolder
        {
            var distanceLat = Math.Abs(locationHolder.Latitude - currentLocation.Latitude);
            var distanceLon = Math.Abs(locationHolder.Longitude - currentLocation.Longitude);

            return distanceLat >= 0 && distanceLat <= 0.4
                   && distanceLon >= 0 && distanceLon <= 0.4;
        }
    }
}
