namespace BRIDATOR.FENREVO.Unterwegs.ChargingStationModule.Constants
{
    /// <summary>
    /// Constants for the naming of views and regions in the ChargingStations module.
    /// </summary>
    public static class ChargingStationNames
    {
        /// <summary>
        /// Name for the ChargingStation region.
        /// </summary>
        public const string ChargingStationRegion = "ChargingStationRegion";

        /// <summary>
        /// Name of the ChargingStationSearch view.
        /// </summary>
        public const string ChargingStationSearchView = "ChargingStationSearchView";

        /// <summary>
        /// Name of the ChargingStationCloseBy view.
        /// </summary>
        public const string ChargingStationCloseByView = "ChargingStationCloseByView";

        /// <summary>
        /// Region Name of the charging station address selection view.
        /// </summary>
        public const string ChargingStationAddressSelectionRegion = "ChargingStationAddressSelectionRegion";
    }
}
