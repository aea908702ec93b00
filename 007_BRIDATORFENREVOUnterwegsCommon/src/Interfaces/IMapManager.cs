/*
 * Builds map pins for each kind of item: charging stations, construction sites, rest areas, sales
 * locations, traffic messages, park and drive spots, and webcams, each asynchronously. Only
 * construction sites and traffic messages accept requestBackendRefresh, which defaults to false;
 * GetDestinationPin maps one destination synchronously.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    public interface IMapManager
    {
        Task<IEnumerable<CustomPin>> GetChargingStationPinsAsync();
        Task<IEnumerable<CustomPin>> GetConstructionSitePinsAsync(bool requestBackendRefresh = default);
        CustomPin GetDestinationPin(DestinationModel destination);
        Task<IEnumerable<CustomPin>> GetRestAreaPinsAsync();
        Task<IEnumerable<CustomPin>> GetSalesLocationPinsAsync();
        Task<IEnumerable<CustomPin>> GetTrafficMessagePinsAsync(bool requestBackendRefresh = default);
        Task<IEnumerable<CustomPin>> GetParkAndDrivePinsAsync();
        Task<IEnumerable<CustomPin>> GetWebcamPinsAsync();
    }
}
