/*
 * Holds one computed route with its length and timing, plus the traffic messages, toll stations,
 * parking infos, road sections and webcams found along it.
 */
using System;
using System.Collections.Generic;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    /// <summary>
    /// A computed route with bridator traffic, toll, parking and webcam data along the way.
    /// </summary>
    public class TripModel
    {
        #region Properties

        public TimeSpan ExpectedDelay { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>
        /// Set on its own and not derived from TollStations.
        /// </summary>
        public bool IsTollRequired { get; set; }

        public int NumberOfEvents { get; set; }

        public List<LocationCoordinates> OriginalCoordinates { get; set; }

        public List<string> OriginalRouteGipLinkIds { get; set; }

        public IEnumerable<ParkingInfoModel> ParkingInfos { get; set; }

        public IEnumerable<RoadSectionModel> RoadSections { get; set; }

        public IEnumerable<TollStationModel> TollStations { get; set; }

        public double TotalLengthInMeters { get; set; }

        /// <summary>
        /// Computed on each read, so a TravelTime of 1:30 h plus an ExpectedDelay of 0:20 h gives
        /// 1:50 h.
        /// </summary>
        public TimeSpan TotalTime => this.TravelTime + this.ExpectedDelay;

        public IEnumerable<TrafficModel> TrafficMessages { get; set; }

        public TimeSpan TravelTime { get; set; }

        public IEnumerable<WebCamModel> Webcams { get; set; }

        #endregion Properties
    }
}
