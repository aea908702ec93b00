using BRIDATOR.FENREVO.Unterwegs.Common.Enums;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    /// <summary>
    /// What the map shows.
    /// </summary>
    public class MapFiltersModel
    {
        public MapTypes MapType { get; set; }

        public bool ShowChargingStations { get; set; }

        public bool ShowConstructionSites { get; set; }

        public bool ShowMyRoutes { get; set; }

        public bool ShowParkAndDrives { get; set; }

        public bool ShowRestAreas { get; set; }

        public bool ShowSalesLocations { get; set; }

        public bool ShowTrafficInformation { get; set; }

        public bool ShowTrafficMessages { get; set; }

        public bool ShowWebcams { get; set; }
    }
}
