/*
 * Declares the calls to the Odo backend. Every member is asynchronous and returns a
 * ServiceResponse that wraps a list of one Odo model type. Most calls take only an optional
 * withLastModifiedToken flag, which defaults to false. The two push-definition calls take a
 * required pushId and an optional routeId instead.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.BackendServices
{
    /// <summary>
    /// A caller always gets the list inside the ServiceResponse wrapper from the ApiClient library,
    /// so it has to unwrap that object first.
    /// </summary>
    public interface IOdoService
    {
        Task<ServiceResponse<IList<ConstructionSite>>> GetConstructionSitesAsync(bool withLastModifiedToken = false);

        Task<ServiceResponse<IList<EChargingStation>>> GetEChargingStationsAsync(bool withLastModifiedToken = false);

        Task<ServiceResponse<IList<Junction>>> GetJunctionsAsync(bool withLastModifiedToken = false);

        Task<ServiceResponse<IList<News>>> GetNewsAsync(bool withLastModifiedToken = false);

        Task<ServiceResponse<IList<ParkAndDrive>>> GetParkAndRideAsync(bool withLastModifiedToken = false);

        Task<ServiceResponse<IList<Parking>>> GetParkingInfoAsync(bool withLastModifiedToken = false);

        Task<ServiceResponse<IList<PointOfSale>>> GetPointsOfSaleAsync(bool withLastModifiedToken = false);

        /// <summary>
        /// routeId defaults to null, so a call that passes only pushId leaves the route
        /// unspecified.
        /// </summary>
        Task<ServiceResponse<IList<PushDefinitionRead>>> GetPushDefinitionsAsync(string pushId, string routeId = null);
        
        /// <summary>
        /// Takes the same parameters as GetPushDefinitionsAsync but yields HighwayPushDefinition
        /// items in place of PushDefinitionRead.
        /// </summary>
        Task<ServiceResponse<IList<HighwayPushDefinition>>> GetPushDefinitionsForHighwaysAsync(string pushId, string routeId = null);

        Task<ServiceResponse<IList<Road>>> GetRoadsAsync(bool withLastModifiedToken = false);

        Task<ServiceResponse<IList<Traffic>>> GetTrafficAsync(bool withLastModifiedToken = false);

        Task<ServiceResponse<IList<TrafficInformation>>> GetTrafficInformationAsync(bool withLastModifiedToken = false);

        Task<ServiceResponse<IList<TravelTime>>> GetTravelTimesAsync(bool withLastModifiedToken = false);

        Task<ServiceResponse<IList<TruckParkingInfo>>> GetTruckParkingInfoAsync(bool withLastModifiedToken = false);

        /// <summary>
        /// The name says Tile, but the result is a list of VInfo items.
        /// </summary>
        Task<ServiceResponse<IList<VInfo>>> GetVInfoTileAsync(bool withLastModifiedToken = false);

        Task<ServiceResponse<IList<WebCam>>> GetWebCamsAsync(bool withLastModifiedToken = false);
    }
}
