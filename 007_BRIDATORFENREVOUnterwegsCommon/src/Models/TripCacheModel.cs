/*
 * Caches a computed trip's result; its identity is defined only by origin, destination and
 * TravelType.
 */
using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    /// <summary>
    /// A cached trip result keyed by bridator endpoints and travel type.
    /// </summary>
    public class TripCacheModel
    {
        #region Properties

        public long DatabaseId { get; set; }

        public double DestinationLatitude { get; set; }

        public double DestinationLongitude { get; set; }

        public TimeSpan ExpectedDelay { get; set; }

        public int NumberOfEvents { get; set; }

        public double OriginLatitude { get; set; }

        public double OriginLongitude { get; set; }

        public string TrafficMessageIcon { get; set; }

        public TimeSpan TravelTime { get; set; }

        public TravelType TravelType { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Two models are equal when TripHelper yields the same hash for them, so delay, travel
        /// time, event count and icon never affect equality. Any non-null object is compared
        /// through its own GetHashCode.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return this.GetHashCode() == obj.GetHashCode();
        }

        /// <summary>
        /// Equals relies on this entirely, so changing these inputs changes which cached trips
        /// count as the same.
        /// </summary>
        public override int GetHashCode()
        {
            return TripHelper.GetHashCodeForTrip(
                this.OriginLatitude,
                this.OriginLongitude,
                this.DestinationLatitude,
                this.DestinationLongitude,
                this.TravelType);
        }

        #endregion Methods
    }
}
