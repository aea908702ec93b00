/*
 * Holds one park-and-drive station as plain data: identifiers, road reference, position and
 * kilometre, direction, facility flags, capacity and current status. It has no logic of its own
 * and implements ILocationHolder, as ParkingInfoModel and RestAreaModel do.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using System;
namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    public class ParkAndDriveModel : ILocationHolder
    {
        public string Abm { get; set; }

        public string BetrieblicheErhaltung { get; set; }

        /// <summary>
        /// Only for API v1.1
        /// </summary>
        public string Category { get; set; }

        public int? Checksum { get; set; }
        public string Country { get; set; }


        /// <remarks>0= both(not defined), 1= station towards Wien, 2= station towards Graz/Klagenfurt</remarks>
        public int? Direction { get; set; }

        /// <summary>
        /// Direction-text like "Richtung ..."
        /// </summary>
        public string DirectionText { get; set; }

        /// <summary>
        /// The bool? properties in this class keep null apart from false, so a value that was never
        /// supplied is not read as a missing facility.
        /// </summary>
        public bool? Fahrradabstellflaeche { get; set; }
        public string GesellschaftBetrieb { get; set; }

        public bool? Haltestelle { get; set; }

        public string HaltestelleIdRoutenplaner { get; set; }
        public string HandycapAccessible { get; set; }
        public bool? Internetterminal { get; set; }
        public double? Km { get; set; }
        /// <summary>
        /// Latitude and Longitude are not nullable, so a record without coordinates reads as 0, 0
        /// rather than null.
        /// </summary>
        public double Latitude { get; set; }

        public double Longitude { get; set; }
        public string Name { get; set; }

        public int? NumberParkingPlaces { get; set; }

        public string ParkId { get; set; }
        public string Region { get; set; }

        /// <summary>
        /// Nothing in the class keeps Road, RoadId and RoadAbbreviation in step; each one is set on
        /// its own.
        /// </summary>
        public RoadModel Road { get; set; }

        /// <summary>
        /// Road-ID to support internal-caching
        /// </summary>
        public string RoadAbbreviation { get; set; }

        public int? RoadId { get; set; }

        /// <summary>
        /// Only for API v1.1
        /// </summary>
        public string RoadName { get; set; }

        public string Status { get; set; }
        public string StatusDetail { get; set; }

        /// <summary>
        /// UpdateTime is not nullable, so an unset value reads as DateTime.MinValue.
        /// </summary>
        public DateTime UpdateTime { get; set; }

        public bool? Wlan { get; set; }
    }
}
