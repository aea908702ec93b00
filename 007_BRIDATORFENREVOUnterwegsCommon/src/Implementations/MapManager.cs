/*
 * Turns location data into map pins for the map view. Each category method awaits one injected
 * manager, usually its cached data. Most then hand the items to GetPins, which makes one CustomPin
 * per item from its Latitude and Longitude, a fixed category label and the item itself as Model.
 * Construction sites and the single destination build their pins inline. For construction sites
 * and traffic messages, the caller chooses between the cache and a fresh fetch. The only state is
 * the injected dependencies, so the methods can be called in any order.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Maps;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <summary>
    /// MapManager
    /// </summary>
    /// <seealso cref="BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.IMapManager" />
    public class MapManager : IMapManager
    {
        /// <summary>
        /// Set once in the constructor and readonly afterwards, so the instance holds no other
        /// state.
        /// </summary>
        private readonly IConstructionSitesManager _constructionSitesManager;
        private readonly IEChargingStationManager _eChargingStationManager;
        private readonly IMapDrawingService _mapDrawingService;
        private readonly IRestStationsManager _restStationsManager;
        private readonly ISalesLocationsManager _salesLocationsManager;
        private readonly ITrafficManager _trafficManager;
        private readonly IWebCamManager _webCamManager;
        private readonly IParkAndDriveManager _parkAndDriveManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="MapManager" /> class.
        /// </summary>
        /// <param name="webCamManager">The web camera manager.</param>
        /// <param name="restStationsManager">The rest stations manager.</param>
        /// <param name="eChargingStationManager">The e charging station manager.</param>
        /// <param name="constructionSitesManager">The construction sites manager.</param>
        /// <param name="salesLocationsManager">The sales locations manager.</param>
        /// <param name="trafficManager">The traffic manager.</param>
        /// <param name="mapDrawingService">The map drawing service.</param>
        public MapManager(IWebCamManager webCamManager, IRestStationsManager restStationsManager,
            IEChargingStationManager eChargingStationManager, IConstructionSitesManager constructionSitesManager,
            ISalesLocationsManager salesLocationsManager, ITrafficManager trafficManager,
            IMapDrawingService mapDrawingService, IParkAndDriveManager parkAndDriveManager)
        {
            // Each dependency is stored as given; a null one is only noticed when a method that
            // uses it is called.
            _webCamManager = webCamManager;
            _restStationsManager = restStationsManager;
            _eChargingStationManager = eChargingStationManager;
            _constructionSitesManager = constructionSitesManager;
            _salesLocationsManager = salesLocationsManager;
            _trafficManager = trafficManager;
            _mapDrawingService = mapDrawingService;
            _parkAndDriveManager = parkAndDriveManager;
        }

        /// <inheritdoc />
        public async Task<IEnumerable<CustomPin>> GetChargingStationPinsAsync()
        {
            // Only the cached charging stations are read. The collection reaches GetPins as
            // IEnumerable of ILocationHolder through covariance, so its element type must
            // implement that interface.
            var eChargingStations = await _eChargingStationManager.GetEChargingStationsFromCacheAsync();
            return GetPins(eChargingStations, "eCharging station");
        }

        /// <inheritdoc />
        public async Task<IEnumerable<CustomPin>> GetConstructionSitePinsAsync(bool requestBackendRefresh = false)
        {
            // Each construction site yields two pins, one at bridator start and one at bridator end, so the
            // list holds twice as many pins as sites.
            List<CustomPin> result;
            IEnumerable<ConstructionSiteModel> constructionSites;
            // True calls the manager's non-cache method; the default of false reads the cache, as
            // the other category methods always do.
            if (requestBackendRefresh)
            {
                constructionSites = await _constructionSitesManager.GetConstructionSitesAsync();
            }
            else
            {
                constructionSites = await _constructionSitesManager.GetConstructionSitesFromCacheAsync();
            }
            // The foreach needs a non-null sequence; an empty one gives an empty list.
            result = new List<CustomPin>();
            foreach (var site in constructionSites)
            {
                
                // The start pin reads bridator position from KmFromPosition, while the end pin below
                // reads flat KmToLatitude and KmToLongitude fields.
                CustomPin startPin = new CustomPin()
                {
                    Position = new Position(site.KmFromPosition.Latitude, site.KmFromPosition.Longitude),
                    Label = "Construction site",
                    Model = site
                };
                CustomPin endPin = new CustomPin()
                {
                    Position = new Position(site.KmToLatitude, site.KmToLongitude),
                    Label = "Construction site",
                    Model = site
                };
                // The start pin goes in before the end pin, so the list alternates start and end
                // per site. For two sites A and B the order is A-start, A-end, B-start, B-end.
                // Both pins of a site point to the same Model.
                result.Add(startPin);
                result.Add(endPin);
            }
            return result;
        }

        /// <inheritdoc />
        public CustomPin GetDestinationPin(DestinationModel destination)
        {
            // This is the only pin given an Icon here; the other pins leave it unset.
            // destination.LocationCoordinates must be non-null below.
            var pinPictureFile = _mapDrawingService.GetDestinationPinPicture(destination);
            var pin = new CustomPin()
            {
                Position = new Position(destination.LocationCoordinates.Latitude, destination.LocationCoordinates.Longitude),
                Label = destination.Name,
                Icon = pinPictureFile,
                Model = destination
            };
            return pin;
        }

        /// <inheritdoc />
        public async Task<IEnumerable<CustomPin>> GetRestAreaPinsAsync()
        {
            // Cache only; an empty or null result gives an empty pin list through GetPins.
            var restAreas = await _restStationsManager.GetRestStationsFromCacheAsync();
            return GetPins(restAreas, "Rest station");
        }

        /// <inheritdoc />
        public async Task<IEnumerable<CustomPin>> GetSalesLocationPinsAsync()
        {
            var salesLocations = await _salesLocationsManager.GetSalesLocationsFromCacheAsync();
            return GetPins(salesLocations, "Sales location");
        }

        /// <inheritdoc />
        public async Task<IEnumerable<CustomPin>> GetTrafficMessagePinsAsync(bool requestBackendRefresh = false)
        {
            IEnumerable<TrafficModel> trafficMessages;
            // Same choice as for construction sites: true fetches through the manager's non-cache
            // method, false reads its cache.
            if (requestBackendRefresh)
            {
                trafficMessages = await _trafficManager.GetRegularTrafficMessagesAsync();
            }
            else
            {
                trafficMessages = await _trafficManager.GetRegularTrafficMessagesFromCacheAsync();
            }
            return GetPins(trafficMessages, "Traffic message");
        }

        /// <inheritdoc />
        public async Task<IEnumerable<CustomPin>> GetWebcamPinsAsync()
        {
            var webCams = await _webCamManager.GetAllWebCamsFromCacheAsync(null, true);
            return GetPins(webCams, "Webcamera");
        }

        /// <inheritdoc />
        public async Task<IEnumerable<CustomPin>> GetParkAndDrivePinsAsync()
        {
            var parkAndDrive = await _parkAndDriveManager.GetParkAndDriveFromCacheAsync();
            return GetPins(parkAndDrive, "ParkAndDrives");
        }

        /// <summary>
        /// Gets the pins.
        /// </summary>
        /// <param name="locationHolders">The location holders.</param>
        /// <param name="label">The label.</param>
        /// <returns></returns>
        private IEnumerable<CustomPin> GetPins(IEnumerable<ILocationHolder> locationHolders, string label)
        {
            List<CustomPin> pins = new List<CustomPin>();
            // An empty list is returned rather than null, so callers can enumerate the result
            // without a check.
            if (locationHolders is null || locationHolders.Any() is false)
            {
                return pins;
            }
            foreach (var item in locationHolders)
            {
                // A rest station at latitude 48.1 and longitude 11.5 gives a pin at Position(48.1,
                // 11.5), labelled "Rest station", whose Model is that station.
                CustomPin pin = new CustomPin()
                {
                    Position = new Position(item.Latitude, item.Longitude),
                    Label = label,
                    Model = item
                };
                pins.Add(pin);
            }
            return pins;
        }
    }
}
