/*
 * Maps a charging station to the E_ChargingStations table, with address, contact details, opening
 * text, flags for free parking and green energy, and the list of its charging points.
 */
using BRIDATOR.FENREVO.CommonLibraries.Database.Models;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities
{
    [Table("E_ChargingStations")]
    public class EChargingStationEntity : BaseEntity
    {
        /// <summary>
        /// The list has no initialiser, so it is null until it is set or loaded; check for null
        /// before iterating.
        /// </summary>
        public List<ChargingPointEntity> ChargingPoints { get; set; }

        public string City { get; set; }

        public string Description { get; set; }

        public bool FreeParking { get; set; }

        public bool GreenEnergy { get; set; }

        public string Label { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public string OpeningHoursText { get; set; }

        public string Organization { get; set; }

        public string StationId { get; set; }

        public string Street { get; set; }

        public string Telephone { get; set; }

        /// <summary>
        /// UniqueId is an int separate from the inherited base members; charging points carry a
        /// nullable id with this name.
        /// </summary>
        public int UniqueId { get; set; }

        public string Website { get; set; }

        public string Zip { get; set; }
    }
}
