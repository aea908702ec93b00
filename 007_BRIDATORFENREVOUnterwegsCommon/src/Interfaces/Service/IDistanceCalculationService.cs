/*
 * Declares distance helpers over LocationCoordinates and ILocationHolder items: a nullable map
 * diameter in kilometres, radius filtering around one location or a start and end pair, and
 * ordering by distance.
 */
#nullable enable

using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using System.Collections.Generic;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service
{
    public interface IDistanceCalculationService
    {
        /// <summary>
        /// Returns double?, so callers must handle a null result; the overload below accepts plain
        /// coordinates instead of a holder.
        /// </summary>
        public double? CalculateMapDiameterKm(LocationCoordinates currentLocation, ILocationHolder closestPoi);

        public double? CalculateMapDiameterKm(LocationCoordinates currentLocation, LocationCoordinates closestPoi);

        public IEnumerable<T> FindObjectsInSurroundingArea<T>(
            LocationCoordinates currentLocationStart,
            LocationCoordinates currentLocationEnd,
            IEnumerable<T> locationHolders,
            double areaRadiusMeters) where T : ILocationHolder;

        /// <summary>
        /// The radius is given in metres, while the diameter methods return kilometres; ordered
        /// defaults to false.
        /// </summary>
        public IEnumerable<T> FindObjectsInSurroundingArea<T>(
            LocationCoordinates currentLocation,
            IEnumerable<T> locationHolders,
            double areaRadiusMeters,
            bool ordered = false) where T : ILocationHolder;

        public IEnumerable<T> OrderByDystance<T>(
            LocationCoordinates currentLocation,
            IEnumerable<T> locationHolders) where T : ILocationHolder;
    }
}
