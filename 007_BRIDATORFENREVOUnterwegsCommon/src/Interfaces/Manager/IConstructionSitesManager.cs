/*
 * Serves construction sites as ConstructionSiteModel, from a fetch or from a cache that can be
 * given an optional name. It also offers a radius search and a lookup of the webcams that belong
 * to one site.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    public interface IConstructionSitesManager
    {
        /// <summary>
        /// The sites to search come in as an argument, together with a center point and a radius in
        /// meters. ordered defaults to false.
        /// </summary>
        Task<IEnumerable<ConstructionSiteModel>> FindConstructionSitesInSurroundingAreas(LocationCoordinates currentLocation, IEnumerable<ConstructionSiteModel> constructionSites, double areaRadiusMeters, bool ordered = false);

        Task<IEnumerable<ConstructionSiteModel>> GetConstructionSitesAsync();

        Task<IEnumerable<ConstructionSiteModel>> GetConstructionSitesFromCacheAsync(string name = null);

        Task<IEnumerable<WebCamModel>> GetWebcamsForConstructionSiteAsync(ConstructionSiteModel constructionSite);

        /// <summary>
        /// This store call is synchronous, unlike the cache getter. Both accept an optional name
        /// that defaults to null.
        /// </summary>
        void StoreConstructionSitesInCache(IEnumerable<ConstructionSiteModel> constructionSitesModels, string name = null);
    }
}
