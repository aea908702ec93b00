using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Constants
{
    /// <summary>
    /// Application wide defaults.
    /// </summary>
    public static class GlobalConstants
    {
        /// <summary>
        /// The map filter used while the user has saved none (a new instance on each read, so a
        /// change made to it stays with its reader).
        /// </summary>
        public static MapFiltersModel DefaultMapFilter => new MapFiltersModel
        {
            MapType = MapTypes.Standard,
            ShowTrafficMessages = true,
            ShowConstructionSites = true,
            ShowWebcams = true,
            ShowRestAreas = true,
            ShowMyRoutes = true
        };
    }
}
