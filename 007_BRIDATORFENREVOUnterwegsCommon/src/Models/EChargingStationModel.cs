using System.Collections.Generic;
using System.Linq;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    /// <summary>
    /// An electric charging station with its charging points; stored as EChargingStationEntity.
    /// </summary>
    public class EChargingStationModel : ILocationHolder
    {
        public List<ChargingPoint> ChargingPoints { get; set; }

        public string City { get; set; }

        public string Description { get; set; }

        public bool FreeParking { get; set; }

        /// <summary>
        /// Street, then zip code and city, e.g. "Hauptstraße 1, 1010 Wien"; missing parts are left
        /// out.
        /// </summary>
        public string FullAddress => string.Join(", ", new[] { Street, string.Join(" ", new[] { Zip, City }.Where(p => !string.IsNullOrWhiteSpace(p))) }
            .Where(p => !string.IsNullOrWhiteSpace(p)));

        public bool GreenEnergy { get; set; }

        public string Label { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public string OpeningHoursText { get; set; }

        public string Organization { get; set; }

        public string StationId { get; set; }

        public string Street { get; set; }

        public string Telephone { get; set; }

        public string Website { get; set; }

        public string Zip { get; set; }
    }
}
