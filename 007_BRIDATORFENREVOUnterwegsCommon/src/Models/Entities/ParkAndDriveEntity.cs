/*
 * Stores a park-and-drive car park for the ParkAndDrive table, with location, road, capacity,
 * facilities and status. Nearly every value type is nullable, so a missing value stays null rather
 * than turning into zero or false. UpdateTime is the only value-type property that is not
 * nullable.
 */
using BRIDATOR.FENREVO.CommonLibraries.Database.Models;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities
{
    [Table("ParkAndDrive")]
    public class ParkAndDriveEntity : BaseEntity
    {
        public string Abm { get; set; }

        public string BetrieblicheErhaltung { get; set; }

        public string Category { get; set; }

        public int? Checksum { get; set; }

        public string Country { get; set; }

        public int? Direction { get; set; }

        public string DirectionText { get; set; }

        /// <summary>
        /// Nullable facility flags have three states: true, false, and null when no value was set.
        /// </summary>
        public bool? Fahrradabstellflaeche { get; set; }

        public string GesellschaftBetrieb { get; set; }

        public bool? Haltestelle { get; set; }

        public string HaltestelleIdRoutenplaner { get; set; }

        public string HandycapAccessible { get; set; }

        public bool? Internetterminal { get; set; }

        public double? Km { get; set; }

        public double? Latitude { get; set; }

        public double? Longitude { get; set; }

        public string Name { get; set; }

        public int? NumberParkingPlaces { get; set; }

        public string ParkId { get; set; }

        public string Region { get; set; }

        /// <summary>
        /// The road appears both as this navigation property and as the flat RoadId,
        /// RoadAbbreviation and RoadName fields; nothing here keeps them in agreement.
        /// </summary>
        public RoadModel Road { get; set; }

        public string RoadAbbreviation { get; set; }

        public int? RoadId { get; set; }

        public string RoadName { get; set; }

        public string Status { get; set; }

        public string StatusDetail { get; set; }

        public DateTime UpdateTime { get; set; }

        public bool? Wlan { get; set; }
    }
}
