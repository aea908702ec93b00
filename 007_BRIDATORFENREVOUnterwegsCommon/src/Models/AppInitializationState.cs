namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    /// <summary>
    /// Describes the state of initialization of the various services of the app.
    /// </summary>
    public class AppInitializationState
    {
        /// <summary>
        /// True if charging stations service is initialized, Otherwise false.
        /// </summary>
        public bool ChargingStationsInitialized { get; set; }

        /// <summary>
        /// True if junctions service is initialized, Otherwise false.
        /// </summary>
        public bool JunctionsInitialized { get; set; }

        /// <summary>
        /// True if park and drive service is initialized, Otherwise false.
        /// </summary>
        public bool ParkAndDriveInitialized { get; set; }

        /// <summary>
        /// True if rest area service is initialized, Otherwise false.
        /// </summary>
        public bool RestAreasInitialized { get; set; }

        /// <summary>
        /// True if roads service is initialized, Otherwise false.
        /// </summary>
        public bool RoadsInitialized { get; set; }

        /// <summary>
        /// True if sales locations service is initialized, Otherwise false.
        /// </summary>
        public bool SalesLocationsInitialized { get; set; }

        /// <summary>
        /// True if webcams service is initialized, Otherwise false.
        /// </summary>
        public bool WebCamsInitialized { get; set; }
    }
}
