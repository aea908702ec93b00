using BRIDATOR.FENREVO.CommonLibraries.Database.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities
{
    /// <summary>
    /// Travel time and delay figures for one route, keyed by bridator external id.
    /// </summary>
    public class RouteTripInfoEntity : BaseEntity
    {
        public string DelayIcon { get; set; }

        /// <summary>
        /// Delay in minutes, with IsRouteDelayed as a separate flag.
        /// </summary>
        public int DelayMinutes { get; set; }

        public bool IsRouteDelayed { get; set; }

        public bool IsSameRoute { get; set; }

        public int Minutes { get; set; }

        public string RouteExtrernalId { get; set; }
    }
}
