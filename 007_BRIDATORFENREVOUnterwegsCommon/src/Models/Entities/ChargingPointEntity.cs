/*
 * Maps one connector record to the ChargingPoints table, with its capacity, connector type,
 * authentication mode and source ids. It points back to its station through a navigation property
 * and a nullable int named after the station's UniqueId.
 */
using BRIDATOR.FENREVO.CommonLibraries.Database.Models;
using System.ComponentModel.DataAnnotations.Schema;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities
{
    [Table("ChargingPoints")]
    public class ChargingPointEntity : BaseEntity
    {
        public string AuthenticationMode { get; set; }

        public double CapacityKwh { get; set; }

        public string ConnectorType { get; set; }

        public EChargingStationEntity EChargingStation { get; set; }

        public int? EChargingStationUniqueId { get; set; }

        public string PoiId { get; set; }

        public string PoiSource { get; set; }
    }
}
