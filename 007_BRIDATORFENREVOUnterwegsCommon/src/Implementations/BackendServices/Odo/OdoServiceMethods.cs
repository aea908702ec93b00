/*
 * Collects the relative path of every backend endpoint that OdoService calls. Each path is a
 * static read-only string, built once when the class is first used. Most paths share the resource
 * prefix held in Base. The two push-definition paths sit under a separate online prefix instead.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo
{
    /// <summary>
    /// Relative endpoint paths appended to OdoServiceUrl. Each value also serves as the key for bridator
    /// stored last-modified token, so renaming a path drops the token saved for it.
    /// </summary>
    public static class OdoServiceMethods
    {
        /// <summary>
        /// Changing Base moves every resource path at once, so all the stored tokens for those
        /// paths stop matching together.
        /// </summary>
        private const string Base = "resource/001/json";
        public static readonly string ConstructionSites = Base + "/roadworks2";
        public static readonly string EChargingStations = Base + "/echargingstations";
        public static readonly string Junctions = Base + "/junctions";
        public static readonly string News = Base + "/fenrevonews";
        public static readonly string ParkAndRide = Base + "/parkdrive";
        public static readonly string Parking = Base + "/parkingstaticall";
        public static readonly string PointsOfSale = Base + "/pointsofsale";
        /// <summary>
        /// OdoService requests both push-definition paths only without a token, so neither path
        /// ever keys a stored token.
        /// </summary>
        public static readonly string PushDefinitions = "online/001/json/pushdefinitionenproc";
        public static readonly string HighwaysPushDefinitionsNew = "online/001/json/pushstreetproc";
        public static readonly string Roads = Base + "/roads";
        public static readonly string TrafficMessages = Base + "/trafficmessages2";
        public static readonly string TrafficInformation = Base + "/verlustzeiten";
        public static readonly string TravelTimes = Base + "/traveltimes";
        public static readonly string TruckParkingInfo = Base + "/truckparkinginfo";
        public static readonly string VInfo = Base + "/vinfotile";
        public static readonly string WebCams = Base + "/webcams";
    }
}
